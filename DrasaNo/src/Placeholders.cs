// The compiler imports these namespaces; a namespace without a type is invisible to a using
// directive in another assembly, so each holds one internal placeholder.
namespace DrasaNo.PCD
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace DrasaNo.PcdItems
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace DrasaNo.Blocks
{
    internal static class NamespacePlaceholder
    {
    }
}
