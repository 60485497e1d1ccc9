// Stand-in for UnityStandardAssets.ImageEffects and UnityStandardAssets.CrossPlatformInput, which the game names in
// using directives only (no type of theirs is used).
namespace UnityStandardAssets.ImageEffects
{
	internal static class ImageEffectsModule { }
}

namespace UnityStandardAssets.CrossPlatformInput
{
	internal static class CrossPlatformInputModule { }
}
