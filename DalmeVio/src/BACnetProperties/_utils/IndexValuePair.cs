namespace DalmeVio.BACnetProperties._utils
{
    /// <summary>
    /// A value with its position in a list.
    /// </summary>
    public class IndexValuePair<TI, TV>
    {
        public TI index;
        public TV valuepair;

        public IndexValuePair(TI index, TV valuepair)
        {
            this.index = index;
            this.valuepair = valuepair;
        }
    }
}
