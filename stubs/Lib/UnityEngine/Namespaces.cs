// Stands in for the Unity engine: namespaces the game imports but takes nothing from.
namespace UnityEngine.UI { internal static class Namespace { } }
namespace UnityEngine.SceneManagement { internal static class Namespace { } }
namespace UnityEngine.Networking { internal static class Namespace { } }
namespace UnityEngine.EventSystems { internal static class Namespace { } }
