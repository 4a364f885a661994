/*
 * Reads a TResult from a TSource, such as entries from a BACnet file.
 */
namespace ElveRo.PG5.DDC_Add_On.DataAccess
{
    internal interface IReader<TResult, TSource>
    {
        TResult Read(TSource source);
    }
}
