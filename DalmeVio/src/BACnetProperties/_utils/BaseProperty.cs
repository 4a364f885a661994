/*
 * Base type for every property handler. It holds the property code, its name and the owning
 * object, and defines the check, compile and map hooks that each property implements. Server
 * checks and compiles are abstract; the client variants throw NotImplementedException unless
 * overridden, while Map by default only reports a warning. Identity rests on Id and Name together
 * with the exact runtime type. Static helpers log and report unimplemented compile or map steps.
 */
using System.Collections.Generic;
using System.Globalization;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties._utils
{
    public abstract class BaseProperty
    {
        protected BaseProperty(uint id, string name, BACnetObjects.BaseObject parentObject)
        {
            Id = id;
            Name = name;
            Parent = parentObject;
        }

        /// <summary>
        /// Error count of a check that found nothing wrong.
        /// </summary>
        protected const int OK = 0;

        public string Name { get; protected set; }
        public uint Id { get; protected set; }
        public BACnetObjects.BaseObject Parent { get; protected set; }

        public virtual uint GetSramSize(BACnetBntObject bntObject, BACnetBntProperty bntProperty)
        {
            // in general, properties are not saved in SRAM.
            // Derived classes whose properties retain their value override this function
            return 0;
        }

        public override string ToString()
        {
            return string.Format("[{0} {1}]", Name, Id);
        }

        public override int GetHashCode()
        {
            // Joins Name and Id as invariant text before hashing. For example, Name "x" with Id 12
            // hashes "x12", so objects that are equal under Equals share a hash.
            return string.Join(string.Empty, Name, Id.ToString(CultureInfo.InvariantCulture)).GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // The exact runtime type must match, so two different subclasses with the same Id and
            // Name are not equal.
            if (obj == null || GetType() != obj.GetType()) return false;

            return Equals(obj as BaseProperty);
        }

        private bool Equals(BaseProperty obj)
        {
            return Id == obj.Id && Name == obj.Name;
        }

        public abstract int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport);
        /// <summary>
        /// The default throws NotImplementedException, so a client check works only on subclasses
        /// that override it. The same holds for CompileCli.
        /// </summary>
        public virtual int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport) { throw new System.NotImplementedException(); }
        public abstract void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, DrasaNo.BacServerObjectBlock objectBlock, List<string> output);
        public virtual void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, DrasaNo.BacClientObjectBlock objectBlock, List<string> output) { throw new System.NotImplementedException(); }
        /// <summary>
        /// Unlike the client hooks, the default Map does not throw: it logs and adds a warning to
        /// output.
        /// </summary>
        public virtual void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output) { MapErrorReport(bntObject, bntProperty, output); }

        public static void CompilerErrorReport(BACnetBntObject bntObject, BACnetBntProperty bntProperty, List<string> strReport)
        {
            Log.WarnFormat("Compiler not implemented for {0} {1}", bntObject.ToString(), bntProperty.ToString());
            strReport.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "Compiler not implemented"));
        }

        public static void MapErrorReport(BACnetBntObject bntObject, BACnetBntProperty bntProperty, List<string> strReport)
        {
            Log.WarnFormat("Mapping not implemented for {0} {1}", bntObject.ToString(), bntProperty.ToString());
            strReport.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "Compiler not implemented"));
        }

        /// <summary>
        /// A single static logger named after BaseProperty, shared by every subclass.
        /// </summary>
        protected static log4net.ILog Log = log4net.LogManager.GetLogger(typeof(BaseProperty));
    }
}
