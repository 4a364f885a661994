namespace DalmeVio.Lanverex
{
    /// <summary>
    /// One symbol of the controller program: name, media type ("R", "F", "TEXT", ...), address
    /// and, for texts and data blocks, the size.
    /// </summary>
    public class Symbol
    {
        private static readonly string[] typeNames = { "R", "C", "T", "F", "I", "O", "TEXT", "DB" };

        public Symbol(Sasm52.HPCDDATALIST hpcddatalist, Sasm52.PCDSYM2 sym, int index)
        {
            Name = sym.SymbolName;
            SymType = sym.Type < typeNames.Length ? typeNames[sym.Type] : "?";
            SymValue = sym.Value.ToString();
            Comment = sym.Comment;
        }

        public string Name { get; private set; }

        public string SymType { get; private set; }

        public string SymValue { get; private set; }

        public string Comment { get; private set; }

        public int Size { get; set; }
    }
}
