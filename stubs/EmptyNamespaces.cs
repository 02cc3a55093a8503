// Stands in for namespaces the game's files import but use nothing from: Mono.Data.Sqlite, TextLocalization,
// YoYo, UnityEngine.SocialPlatforms. A namespace exists in C# only if it holds a type, so each gets one
// internal placeholder type that nothing uses.
namespace Mono.Data.Sqlite { internal static class Placeholder { } }
namespace TextLocalization { internal static class Placeholder { } }
namespace YoYo { internal static class Placeholder { } }
namespace UnityEngine.SocialPlatforms { internal static class Placeholder { } }
