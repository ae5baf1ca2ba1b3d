// Stand-in for namespaces that src/ only imports (GAPS.md 2.8, 2.13, 2.1): CalveLor, SG, Utils, HutongGames.PlayMaker, UnityEngine.SocialPlatforms.
// The game has `using` directives for these but uses nothing from them; a namespace exists in C# only if it
// declares a type, so each one holds an empty internal marker class.

namespace CalveLor { internal static class NamespaceMarker {} }

namespace SG { internal static class NamespaceMarker {} }

namespace Utils { internal static class NamespaceMarker {} }

namespace HutongGames.PlayMaker { internal static class NamespaceMarker {} }

namespace UnityEngine.SocialPlatforms { internal static class NamespaceMarker {} }
