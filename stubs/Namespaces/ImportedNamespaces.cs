// Stand-ins for namespaces the game only imports and takes nothing from: TouchScript.Gestures,
// Facebook.Unity, Firebase.Analytics, Unity.Collections.LowLevel.Unsafe, UnityEngine.Serialization.
// A namespace with no type in it does not exist for another assembly, so each holds an internal
// marker type that nothing uses.

namespace TouchScript.Gestures
{
    internal static class NamespaceMarker { }
}

namespace Facebook.Unity
{
    internal static class NamespaceMarker { }
}

namespace Firebase.Analytics
{
    internal static class NamespaceMarker { }
}

namespace Unity.Collections.LowLevel.Unsafe
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Serialization
{
    internal static class NamespaceMarker { }
}
