// Joins of names the compiler's files use for one thing under another name.
// "Saia." stands for this program's DalmeVio.Lanverex, "Mapping." for DrasaNo.Mapping, "BACEncoder." for DrasaNo.BACEncoder;
// BacPropertyId and BacnetPropertyId are the property identifiers of SolviNor; Sasm52 (the
// program's symbol list reader) comes from ElveRo.PG5.Build; files that import DrasaNo.PcdItems
// or DalmeVio.BACnetCliProperties use the mapping records of DrasaNo.Mapping.
global using ElveRo.PG5.Build;
global using DrasaNo.Mapping;
global using Saia = DalmeVio.Lanverex;
global using Mapping = DrasaNo.Mapping;
global using BACEncoder = DrasaNo.BACEncoder;
global using BacPropertyId = SolviNor.BACnetPropertyMap.PropertyIdentifiers;
global using BacnetPropertyId = SolviNor.BACnetPropertyMap.PropertyIdentifiers;

// Namespaces the files import that hold nothing of their own.
namespace DalmeVio.Logger { }
namespace DalmeVio.Interface { }
namespace DalmeVio.BACnetCliProperties { }
namespace DalmeVio.Lanverex.LabelUtilities { }
namespace Lanverex.Bacnet { }
namespace SBaclib723 { }
