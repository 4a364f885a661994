/*
 * Writes TData into a TTarget, such as entries into a BACnet file.
 */
namespace ElveRo.PG5.DDC_Add_On.DataAccess
{
    internal interface IWriter<TTarget, TData>
    {
        void Write(TTarget target, TData data);
    }
}
