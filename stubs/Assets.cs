// Stand-ins for third-party assets: the camera's outline image effect, which keeps the colour and
// layer mask the shop items set and draws nothing, and the namespaces Stores and RPG_FSM_AI.Spawn,
// which the scripts name only in using directives (UserSettings.cs, SpellController.cs).
using UnityEngine;

public class OutlineSystem : MonoBehaviour
{
    public Color outlineColor = Color.white;
    public int outlineLayer;
}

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
