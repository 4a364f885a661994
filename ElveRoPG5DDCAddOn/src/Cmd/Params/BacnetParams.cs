/*
 * A plain settings bag for one BACnet command run, holding four file paths, the type set, an
 * id-to-id table and six switches. Nothing is initialised here, so unset strings and references
 * stay null and switches stay false.
 */
using System.Collections.Generic;
using ElveRo.PG5.DDC_Add_On.Bacnet;
using ElveRo.PG5.DDC_Add_On.Bacnet.Types;

namespace ElveRo.PG5.DDC_Add_On.Cmd.Params
{
    /// <summary>
    /// Files, types, relation table and options of the BACnet commands, filled by the host.
    /// </summary>
    internal class BacnetParams
    {
        internal string BacnetBntFile { get; set; }
        internal string BacnetDdcFile { get; set; }
        internal string DmsInFile { get; set; }
        internal string DmsOutFile { get; set; }
        internal BacnetTypes Types { get; set; }
        internal Dictionary<BacnetId, BacnetId> RelationTable { get; set; }
        internal bool UpdateExisting { get; set; }
        internal bool ReassignIds { get; set; }
        internal bool DeleteClients { get; set; }
        internal bool OverwriteProperties { get; set; }
        internal bool UpdateScaling { get; set; }
        internal bool UseBlackList { get; set; }
    }
}
