// A namespace named only in a using directive (PermamentObjectTestController.cs); it holds one
// empty marker so the directive resolves.

namespace Assets.Scripts.Utils
{
    internal static class NamespaceMarker
    {
    }
}
