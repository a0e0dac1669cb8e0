// Namespaces named only in using directives (UserSettings.cs, SpellController.cs,
// PermamentObjectTestController.cs); each holds one empty marker so the directive resolves.

namespace Stores
{
    internal static class NamespaceMarker
    {
    }
}

namespace RPG_FSM_AI.Spawn
{
    internal static class NamespaceMarker
    {
    }
}

namespace Assets.Scripts.Utils
{
    internal static class NamespaceMarker
    {
    }
}
