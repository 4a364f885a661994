// Stand-in for the maker's Sasm52 (see Sasm52.cs): the members the configurator's symbol list
// calls besides those. The text stand-in format knows no modules and no tag groups.
using System;
using System.Text;

namespace ElveRo.PG5.Build
{
    public static partial class Sasm52
    {
        /// <summary>
        /// The message of <paramref name="err"/> into <paramref name="msg"/>.
        /// </summary>
        public static void PcdDataListGetErrorMsg(HPCDDATALIST list, StringBuilder msg, int err)
        {
            msg.Append(PcdDataListGetErrorMsg(list, err));
        }

        /// <summary>
        /// The symbol's type (R, F, ...) and value as text; no scope, properties or module.
        /// </summary>
        public static void PcdSym2ToStr(HPCDDATALIST list, ref PCDSYM2 sym, StringBuilder type, StringBuilder value,
                                        StringBuilder scope, StringBuilder properties, ref IntPtr module)
        {
            type.Length = value.Length = scope.Length = properties.Length = 0;
            type.Append(sym.Type < typeNames.Length ? typeNames[sym.Type] : sym.Type.ToString());
            value.Append(sym.Value);
            module = IntPtr.Zero;
        }

        /// <summary>
        /// The tag groups of symbol <paramref name="index"/>: none exist, so only a request for
        /// none succeeds.
        /// </summary>
        public static int PcdDataListGetSymbolsTagGroups(HPCDDATALIST list, int index, int count, ushort[] names)
        {
            return count == 0 ? (int)PCDCMDERR.PCD_OK : (int)PCDCMDERR.PCD_BAD_LINE;
        }

        /// <summary>
        /// The name of tag group <paramref name="id"/>: none exist.
        /// </summary>
        public static int PcdDataListGetTagGroupName(HPCDDATALIST list, ushort id, StringBuilder name)
        {
            name.Length = 0;
            return (int)PCDCMDERR.PCD_BAD_LINE;
        }
    }
}
