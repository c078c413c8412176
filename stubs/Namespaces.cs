// Stand-in for outside libraries that the game's files name only in `using` lines: SimpleJSON, ZyGames (Scut), mj.native, Live2D, PureMVC, UnityEngine.UI.
// A namespace with no type is not written to the assembly, so each holds one internal marker class (invisible to the game's code).
namespace SimpleJSON { internal static class NamespaceMarker { } }
namespace ZyGames.Framework.Common { internal static class NamespaceMarker { } }
namespace ZyGames.Framework.Common.Serialization { internal static class NamespaceMarker { } }
namespace ZyGames.Framework.Game.Contract { internal static class NamespaceMarker { } }
namespace ZyGames.Framework.Game.Service { internal static class NamespaceMarker { } }
namespace mj.native { internal static class NamespaceMarker { } }
namespace Live2D.Animation { internal static class NamespaceMarker { } }
namespace Live2DUnity { internal static class NamespaceMarker { } }
namespace PureMVC.Patterns { internal static class NamespaceMarker { } }
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
