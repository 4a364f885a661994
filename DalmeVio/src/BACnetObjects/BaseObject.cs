/*
 * Shared base for the BACnet object type descriptions. It holds a type's server and client
 * property lists and runs the common checking, compiling and mapping of a parsed object against
 * them. A subclass constructor fills one list through InitProperties. Check then reports duplicate
 * server instances, and DoCheck warns about properties outside the list and runs each property's
 * own check. Compile builds a server object block, or a client object block placed under a client
 * device block shared per device, and Map hands media properties to their property descriptions.
 * Equality and hashing use only the type id and the short name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using SolviNor;
using DrasaNo;
using DrasaNo.DataEncoding;
using DrasaNo.Mapping;
using log4net;
using System.IO;

namespace DalmeVio.BACnetObjects {
    public abstract class BaseObject {
        /// <summary>
        /// The field initializer runs before any constructor body. Subclasses overwrite this with a
        /// logger for their own type.
        /// </summary>
        protected ILog Log = LogManager.GetLogger(typeof(BaseObject));

        /// <summary>
        /// An unknown short name leaves LongName empty instead of failing. The three property-id
        /// arrays start null, so a subclass that sets none has no intrinsic-reporting set.
        /// </summary>
        protected BaseObject(uint id, string name, BntObjectInfo objectInfo) {
            this.Id = id;
            this.ShortName = name;
            this.SrvPropertyList = new List<BaseProperty>();
            this.CliPropertyList = new List<BaseProperty>();
            if (!SolviNor.BACnetObjectMap.ShortName2LongName.TryGetValue(name, out m_longName)) {
                m_longName = "";
            }

            this.objectInfo = objectInfo;
            //checking related
            IntrisicReportingProperties = null;
            CommandableProperties = null;
            SramProperties = null;
        }

        /// <summary>
        /// Filled only for server instances and left empty for clients; CliPropertyList is the
        /// reverse.
        /// </summary>
        public List<BaseProperty> SrvPropertyList { get; protected set; }

        public List<BaseProperty> CliPropertyList { get; protected set; }

        public string ShortName { get; protected set; }

        public uint Id { get; protected set; }

        private readonly string m_longName;
        public string LongName { get { return m_longName; } }

        /// <summary>
        /// Mirrors the object info passed at construction, so it never changes for an instance.
        /// </summary>
        public bool Iserver { get { return objectInfo.IsServer; } }

        private readonly BntObjectInfo objectInfo;
        public BntObjectInfo ObjectInfo { get { return objectInfo; } }

        /// <summary>
        /// Replaced on every server Compile, so it holds only the block of the most recently
        /// compiled server object.
        /// </summary>
        protected BacServerObjectBlock m_serverObjectBlock;
        /// <summary>
        /// Every server, client object and client device block built in Compile uses this encoder.
        /// </summary>
        public IEncoder DataEncoder = new ZalrivoEncoder();

        /// <summary>
        /// These are arrays of property ids that subclass constructors set. A null value means the
        /// type defines no such set.
        /// </summary>
        public uint[] IntrisicReportingProperties, CommandableProperties, SramProperties;
        /// <summary>
        /// True when the parsed object has PriorityArray, RelinquishDefault or Proprietary_65557.
        /// One of the three is enough.
        /// </summary>
        public virtual bool IsCommandable(BACnetBntObject bntObject) {
            return bntObject.BntProperties.Any(p => p.Id == (uint)BACnetEnums.BACnetPropertyEnum.PriorityArray || p.Id == (uint)BACnetEnums.BACnetPropertyEnum.RelinquishDefault || p.Id == (uint)BACnetEnums.BACnetPropertyEnum.Proprietary_65557);
        }
        /// <summary>
        /// The null-or-empty test uses this instance's set, while the match uses the set of
        /// bntObject.RefObject. For example, with the set {AckedTransitions, EventEnable} and a
        /// parsed object that contains EventEnable, the result is true.
        /// </summary>
        public virtual bool SupportsIntrinsicReporting(BACnetBntObject bntObject) {
            if (IntrisicReportingProperties == null || IntrisicReportingProperties.Length == 0) return false;
            return bntObject.BntProperties.Any(prop => bntObject.RefObject.IntrisicReportingProperties.Any(cmd => prop.Id == cmd));
        }
        /// <summary>
        /// Every object type gets the COV flag in Compile unless a subclass overrides this.
        /// </summary>
        public virtual bool SupportsCOVReporting(BACnetBntObject bntObject) {
            return true;
        }

        public virtual DeviceCliFlags GetDeviceCliFlags(BACnetBntObject bntObject) {
            return DeviceCliFlags.HasUniqueInternalPrimitiveObjId; // this is default
        }

        /// <summary>
        /// Formats as "[LongName Id]", which is used in warnings and error lines.
        /// </summary>
        public override string ToString() {
            return string.Format("[{0} {1}]", LongName, Id);
        }

        /// <summary>
        /// Returns the number of errors found and appends one report line per error.
        /// </summary>
        public virtual uint Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) {
            uint err = 0;
            // Client objects are not checked for duplicates.
            if (!bntObject.ObjectInfo.IsServer) return 0;

            #region CheckInstanceNumberUsage
            // The object itself is counted when it is in allBntobjects. A count above 1 therefore
            // means another server object with the same type id and instance number, and with two
            // such objects each one's Check reports one error.
            uint instanceUsage = 0;

            foreach (BACnetBntObject obj in allBntobjects) {
                // Two server objects of one type that both have no instance number also match
                // here, because their nullable values are both null.
                if (obj.ObjectInfo.IsServer && bntObject.RefObject.Id == obj.RefObject.Id && bntObject.ObjectInfo.ObjInstanceNumber == obj.ObjectInfo.ObjInstanceNumber)
                    instanceUsage++;
            }
            if (instanceUsage > 1) {
                err++;
                strReport.Add(SpmReport.ErrorStr(
                    bntObject.FileName,
                    string.Format("{0} {1}", bntObject.ObjectInfo.ShortName, bntObject.ObjectInfo.ObjInstanceNumber),
                    string.Empty,
                    "Object is defined multiple times"));
            }
            #endregion

            return err;
        }

        /// <summary>
        /// Server objects become one server object block added to serverDeviceBlock. Client objects
        /// become a client object block appended to the client device block for their device, which
        /// is looked up or created in clientDeviceBlocks.
        /// </summary>
        public virtual void Compile(BACnetBntObject bntObject, BacServerDeviceBlock serverDeviceBlock, Dictionary<object, BacClientDeviceBlock> clientDeviceBlocks, uint serverDeviceId, List<string> output) {
            if (bntObject.ObjectInfo.IsServer) {
                // Starts with no flags; each of the three checks below may add one.
                var objectSrvFlags = new ObjectSrvFlags();
                if (bntObject.IsCommandable()) {
                    objectSrvFlags |= ObjectSrvFlags.SupportCommandable;
                }
                if (bntObject.SupportsIntrinsicReporting()) {
                    objectSrvFlags |= ObjectSrvFlags.SupportReporting;
                }
                if (bntObject.SupportsCOVReporting()) {
                    objectSrvFlags |= ObjectSrvFlags.SupportCOV;
                }
                // ObjectType and ObjectIdentifier are not compiled as properties. The object block
                // takes the type id and the instance number as constructor arguments instead.
                var bntProperties = bntObject.BntProperties.Where(x => x.Id != (uint)BACnetEnums.BACnetPropertyEnum.ObjectType && x.Id != (uint)BACnetEnums.BACnetPropertyEnum.ObjectIdentifier);
                // Calling .Value throws InvalidOperationException if the server object has no
                // instance number.
                m_serverObjectBlock = new BacServerObjectBlock(DataEncoder, objectSrvFlags, bntObject.RefObject.Id, bntObject.ObjectInfo.ObjInstanceNumber.Value);
                // The block is added to the device before its properties are compiled into it.
                serverDeviceBlock.AddBlock(m_serverObjectBlock);
                foreach (BACnetBntProperty prop in bntProperties) {
                    // Properties in the file with no matching entry in SrvRefProperties are
                    // skipped and add nothing to BufferSizeInUse.
                    var bProp = bntObject.SrvRefProperties.FirstOrDefault(x => x.Id == prop.Id);
                    if (bProp != null) {
                        bProp.CompileSrv(bntObject, prop, m_serverObjectBlock, output);
                        // Each compiled property's buffer size is added to the server device
                        // total.
                        serverDeviceBlock.BufferSizeInUse += prop.Flags.GetBufferSize();
                        if (Program.Progress.Cancelled) {
                            throw new BACnetCancelException();
                        }
                    }
                }
            }
            else {
                // The client object flags start empty and are not changed in this method.
                var cliObjFlags = new ObjectCliFlags();
                BacClientObjectBlock cliObjBlk;
                // Device objects are identified by the device instance number, or by the device
                // name when there is no number. Other objects use their own instance number, or
                // their instance name when there is none.
                if (bntObject.RefObject.Id == (uint)BACnetEnums.BACnetObjectTypeEnum.OBJECT_DEVICE) {
                    if (bntObject.ObjectInfo.DevInstanceNumber != null) {
                        cliObjBlk = new BacClientObjectBlock(DataEncoder, cliObjFlags, (uint)BACnetEnums.BACnetObjectTypeEnum.OBJECT_DEVICE, (uint)bntObject.ObjectInfo.DevInstanceNumber);
                    }
                    else {
                        cliObjBlk = new BacClientObjectBlock(DataEncoder, cliObjFlags, (uint)BACnetEnums.BACnetObjectTypeEnum.OBJECT_DEVICE, BacString.Create(bntObject.VersionInfo.CharSet, bntObject.ObjectInfo.DevInstanceName));
                    }
                }
                else {
                    if (bntObject.ObjectInfo.ObjInstanceNumber != null) {
                        cliObjBlk = new BacClientObjectBlock(DataEncoder, cliObjFlags, bntObject.RefObject.Id, (uint)bntObject.ObjectInfo.ObjInstanceNumber);
                    }
                    else {
                        cliObjBlk = new BacClientObjectBlock(DataEncoder, cliObjFlags, bntObject.RefObject.Id, BacString.Create(bntObject.VersionInfo.CharSet, bntObject.ObjectInfo.ObjInstanceName));
                    }
                }

                // find the client device block to append to
                object key = bntObject.ObjectInfo.DevInstanceNumber != null ? (object)bntObject.ObjectInfo.DevInstanceNumber.Value : bntObject.ObjectInfo.DevInstanceName;
                // The dictionary key is the boxed device number when present and otherwise the
                // device name, so number 5 and name "5" are separate devices. All objects of one
                // device share the block created the first time that device is seen.
                BacClientDeviceBlock cliDevBlk;
                if (clientDeviceBlocks.ContainsKey(key)) {
                    cliDevBlk = clientDeviceBlocks[key];
                }
                else {
                    // The device flags come from the object that creates the block. Later objects
                    // of the same device don't change them.
                    var devFlags = GetDeviceCliFlags(bntObject);
                    if (bntObject.ObjectInfo.DevInstanceNumber != null) {
                        cliDevBlk = new BacClientDeviceBlock(DataEncoder, bntObject.ObjectInfo.DevInstanceNumber.Value, serverDeviceId, devFlags);
                    }
                    else {
                        cliDevBlk = new BacClientDeviceBlock(DataEncoder, BacString.Create(bntObject.VersionInfo.CharSet, bntObject.ObjectInfo.DevInstanceName), serverDeviceId, devFlags);
                    }
                    clientDeviceBlocks.Add(key, cliDevBlk);
                    Log.DebugFormat("Found new client device {0}", key);
                }
                // The object block is appended before its properties are compiled into it.
                cliDevBlk.AddBlock(cliObjBlk);
                foreach (BACnetBntProperty prop in bntObject.BntProperties) {
                    // Properties without a matching entry in CliRefProperties are skipped without
                    // a message.
                    var bProp = bntObject.CliRefProperties.FirstOrDefault(x => x.Id == prop.Id);
                    if (bProp != null) {
                        try {
                            bProp.CompileCli(bntObject, prop, cliObjBlk, output);
                            // Client properties also add their buffer size to the server device
                            // block's BufferSizeInUse.
                            serverDeviceBlock.BufferSizeInUse += prop.Flags.GetBufferSize();
                        }
                        catch (NotImplementedException) {
                            // A property without a client compiler gets an error line in the
                            // output, and compiling continues with the next property.
                            output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, "compiler not implemented"));
                        }

                        // Cancellation is checked only after a property that has a matching entry.
                        if (Program.Progress.Cancelled) {
                            throw new BACnetCancelException();
                        }
                    }
                }


            }
        }

        /// <summary>
        /// Each property is mapped through its matching property description, picked by its id.
        /// </summary>
        public virtual void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output) {
            foreach (BACnetBntProperty prop in bntObject.BntProperties) {
                // The branch follows the property's parent object rather than this BaseObject.
                if (prop.ParentObject.ObjectInfo.IsServer) {
                    var bProp = bntObject.SrvRefProperties.FirstOrDefault(x => x.Id == prop.Id);
                    // Server properties are mapped with uint.MaxValue as the client device number.
                    // Only properties that PropertyValue.isMedia accepts are mapped.
                    if (bProp != null && PropertyValue.isMedia(prop))
                        bProp.Map(bntObject, serverDeviceInstanceNumber, uint.MaxValue, prop, symbolTable, mappingList, output);
                }

                else {
                    var bProp = bntObject.CliRefProperties.FirstOrDefault(x => x.Id == prop.Id);
                    if (bProp != null && PropertyValue.isMedia(prop))
                        bProp.Map(bntObject, serverDeviceInstanceNumber, clientDeviceInstanceNumber, prop, symbolTable, mappingList, output);
                }
                // Checked after every property, whether or not it was mapped.
                if (Program.Progress.Cancelled) {
                    throw new BACnetCancelException();
                }
            }
        }

        /// <summary>
        /// Types without an override report 0.
        /// </summary>
        public virtual uint GetSramSize(BACnetBntObject bntObject) { return 0; }

        /// <summary>
        /// Builds one property description per id, in the given order, and appends it to
        /// propertyList.
        /// </summary>
        protected void InitProperties(IEnumerable<uint> props, BaseObject parentObject, List<BaseProperty> propertyList, ILog log) {
            foreach (uint prop in props) {
                try {
                    // The factory may throw; the two catch clauses below decide whether that ends
                    // the loop.
                    propertyList.Add(PropertyFactory.CreateProperty(prop, parentObject));
                    log.DebugFormat("Add {0} {1}", parentObject.Iserver ? "srv" : "cli", prop);

                }
                catch (KeyNotFoundException) {
                    // An unknown id ends the loop and the caller's constructor. The new exception
                    // is raised from a catch block, so the BaCnetPropertyException clause below
                    // does not catch it.
                    throw new BaCnetPropertyException(string.Format("Property {0} not found", prop));
                }
                catch (BaCnetPropertyException ex) {
                    // A property the factory rejects this way is logged and skipped, and the loop
                    // goes on with the next id.
                    log.Warn(ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns the summed error counts of the property checks. Warnings go to strReport without
        /// being counted.
        /// </summary>
        protected uint DoCheck(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport,
            IEnumerable<BaseProperty> srvPropertyList, IEnumerable<BaseProperty> cliPropertyList) {
            uint err = 0;

            if (bntObject.ObjectInfo.IsServer) {

                // write warnings according to property lists


                foreach (uint missingProperty in bntObject.BntProperties.Select(x => x.Id).Except(srvPropertyList.Select(y => y.Id))) {
                    // Except works on distinct ids, so a property that appears twice in the file
                    // gives one warning. On the server side ObjectType and ObjectIdentifier are
                    // not filtered out.
                    strReport.Add(string.Format("Warning: {0} is not part of {1}", SolviNor.BACnetPropertyMap.GetLongNameFromId(missingProperty), bntObject));


                }

                // The per-property checks run over this instance's SrvPropertyList field in list
                // order, and each result is added to err.
                foreach (BaseProperty property in SrvPropertyList) {
                    if (Program.Progress.Cancelled) {
                        throw new BACnetCancelException();
                    }
                    err += (uint)property.CheckSrv(allBntobjects, bntObject, strReport);
                }
            }
            else {
                // ObjectType and ObjectIdentifier are dropped before the comparison, so a client
                // list need not contain them.
                foreach (uint missingProperty in bntObject.BntProperties.Where(x => x.Id != (uint)BACnetEnums.BACnetPropertyEnum.ObjectType && x.Id != (uint)BACnetEnums.BACnetPropertyEnum.ObjectIdentifier).Select(x => x.Id).Except(cliPropertyList.Select(y => y.Id))) {
                    strReport.Add(string.Format("Warning: {0} is not part of {1}", SolviNor.BACnetPropertyMap.GetLongNameFromId(missingProperty), bntObject));
                }

                // Each CliPropertyList entry runs its client check in list order, and the results
                // are summed.
                foreach (BaseProperty property in CliPropertyList) {
                    try {
                        if (Program.Progress.Cancelled) {
                            throw new BACnetCancelException();
                        }
                        err += (uint)property.CheckCli(allBntobjects, bntObject, strReport);
                    }
                    catch (NotImplementedException) {
                        // A missing client check becomes a warning and adds nothing to the error
                        // count.
                        strReport.Add(string.Format("Warning: checking {0} is not implemented", property.Name));
                    }
                }

            }
            return err;
        }

        public override int GetHashCode() {
            // Joins the short name and the id, so "AC" with id 23 hashes the string "AC23".
            // Objects that are equal have the same short name and id, so they get the same hash.
            return string.Join(string.Empty, new[] { ShortName, Id.ToString(CultureInfo.InvariantCulture) }).GetHashCode();
        }
        public override bool Equals(object obj) {
            // If parameter is null, return false. 
            if (obj == null || GetType() != obj.GetType()) {
                return false;
            }

            // The argument has the static type BaseObject, so this call resolves to the private
            // overload below and does not recurse.
            return Equals(obj as BaseObject);
        }

        // Return true if the fields match: 
        private bool Equals(BaseObject obj) {
            // Only the type id and the short name are compared; the object info and the property
            // lists are ignored.
            return (Id == obj.Id) && (ShortName == obj.ShortName);
        }
    }
}
