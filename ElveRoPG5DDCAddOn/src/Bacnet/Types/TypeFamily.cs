/*
 * Groups BacnetTypeInfo entries under a family name with a shared id counter. Cloning builds a new
 * family, copies the counter and the list through each entry's Clone, and points every cloned
 * entry's Family at the new family.
 */
using System;
using System.Collections.Generic;

namespace ElveRo.PG5.DDC_Add_On.Bacnet.Types {
    internal class TypeFamily : ICloneable {
        internal string FamilyName { get; private set; }
        internal List<BacnetTypeInfo> RelatedTypes { get; private set; }
        internal uint NextTranslatedId { get; set; }

        internal TypeFamily(string familyName) {
            this.FamilyName = familyName;
            this.RelatedTypes = new List<BacnetTypeInfo>();
        }

        private TypeFamily(TypeFamily other) : this(other.FamilyName) {
            this.NextTranslatedId = other.NextTranslatedId;

            foreach(BacnetTypeInfo btInfo in other.RelatedTypes) {
                BacnetTypeInfo otherClone = btInfo.Clone() as BacnetTypeInfo;
                // Without this the cloned entry would still refer back to the source family.
                otherClone.Family = this;
                this.RelatedTypes.Add(otherClone);
            }
        }

        public object Clone() {
            return new TypeFamily(this);
        }
    }
}
