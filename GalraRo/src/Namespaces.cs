// Namespaces that the files name in a using line but that hold no type of this program.
namespace GalraRo.Reflection { }
namespace SBacProlib { }
namespace SBACnet.Datatype { }
namespace EDEFile { }
namespace Helpers { }
