namespace ElveRo.PG5.DDC_Add_On.Common.Properties
{
    /// <summary>
    /// Settings objects that copy the values of another instance into themselves.
    /// </summary>
    public interface IPropertyUpdate
    {
        void Update(object obj);
    }
}
