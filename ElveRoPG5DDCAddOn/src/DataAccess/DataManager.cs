/*
 * Keeps device data, read from and written to a device file, in step with the BACnet types that
 * TypeReader reads. UpdateTypes copies translated indices and blacklist data from the device data
 * into the types, and UpdateDeviceData copies them back. LoadTypes can run the first direction and
 * SaveDeviceData the second. Device data must be loaded before either update runs, since both
 * dereference it directly. The two UpdatedOnce flags record whether each side has taken in the
 * other's data since it was last loaded.
 */
using System.Collections.Generic;
using ElveRo.PG5.DDC_Add_On.Bacnet;
using ElveRo.PG5.DDC_Add_On.Bacnet.Types;
using ElveRo.PG5.DDC_Add_On.Common;
using ElveRo.PG5.DDC_Add_On.Common.Events;
using ElveRo.PG5.DDC_Add_On.Properties;

namespace ElveRo.PG5.DDC_Add_On.DataAccess {
    public class DataManager {
		private DeviceData deviceData;
		private DdcDeviceFileReaderWriter deviceDataRw;
		private TypeReader typeReader;
		public Dictionary<BacnetId, BacnetId> RelationTable { get { return this.deviceData.RelationTable; } }
		public string DocuPath { get { return this.deviceData.DocuPath; } set { this.deviceData.DocuPath = value; } }
		public bool ReassignIds { get { return this.deviceData.ReassignIds; } set { this.deviceData.ReassignIds = value; } }
		public BacnetTypes Types { get; private set; }

		/// <summary>
		/// Created on first use and reused for later reads and writes.
		/// </summary>
		private DdcDeviceFileReaderWriter DeviceDataRw { get { return this.deviceDataRw ?? (this.deviceDataRw = new DdcDeviceFileReaderWriter()); } }
        private TypeReader TypeReader { get { return this.typeReader ?? (this.typeReader = new TypeReader()); } }

        public bool DeviceDataUpdatedOnce { get; private set; }
        public bool TypesUpdatedOnce { get; private set; }
        public bool DeviceDataLoaded { get { return !(this.deviceData == null); } }
        public bool TypesLoaded { get { return !(Types == null); } }

        /// <summary>
        /// The flag is reset because freshly read types carry no device data yet. With
        /// addDeviceData true, which is the default, device data must already be loaded, or
        /// UpdateTypes fails.
        /// </summary>
        public void LoadTypes(string standard = null, bool addDeviceData = true) {
            this.TypesUpdatedOnce = false;
            this.Types = this.TypeReader.Read(standard);

            if(addDeviceData) {
                this.UpdateTypes();
            }
        }

        public void LoadDeviceData(string deviceFile) {
            // New device data replaces the old and has not yet taken in type info, hence the
            // reset.
            this.deviceData = this.DeviceDataRw.Read(deviceFile);
            this.DeviceDataUpdatedOnce = false;
        }

        /// <summary>
        /// By default the indices and blacklist in the device data are overwritten from the current
        /// types before writing, so types must be loaded too.
        /// </summary>
        public void SaveDeviceData(string deviceFile, bool updateWithTypeInfo = true) {
            if(updateWithTypeInfo) {
				this.UpdateDeviceData();
			}

			this.DeviceDataRw.Write(deviceFile, this.deviceData);
        }

        public void UpdateTypes() {
            BacnetTypesHelper.AddTranslatedIndices(this.Types, this.deviceData.TranslatedIndices);
            BacnetTypesHelper.AddBlacklistData(this.Types, this.deviceData.BlackList);
            this.TypesUpdatedOnce = true;
        }

        public void UpdateDeviceData() {
            this.deviceData.TranslatedIndices = BacnetTypesHelper.ExtractTranslatedIndices(this.Types, true);
	        this.deviceData.BlackList = BacnetTypesHelper.ExtractBlackListData(this.Types, true);
            this.DeviceDataUpdatedOnce = true;
        }
	}
}
