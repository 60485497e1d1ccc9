// Stand-in for the engine's UnityEngine.Rendering, UnityEngine.Video, UnityEngine.AI and UnityEngine.Tilemaps modules,
// which the game names in using directives only (no type of theirs is used).
namespace UnityEngine.Rendering
{
	internal static class RenderingModule { }
}

namespace UnityEngine.Video
{
	internal static class VideoModule { }
}

namespace UnityEngine.AI
{
	internal static class AIModule { }
}

namespace UnityEngine.Tilemaps
{
	internal static class TilemapsModule { }
}
