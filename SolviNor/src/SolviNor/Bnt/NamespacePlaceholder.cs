// The compiler imports this namespace; a namespace without a type is invisible to a using
// directive in another assembly, so it holds one internal placeholder.
namespace SolviNor.Bnt
{
    internal static class NamespacePlaceholder
    {
    }
}
