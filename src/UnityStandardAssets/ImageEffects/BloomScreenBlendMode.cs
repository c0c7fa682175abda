/*
 * Serializable bloom blending choice, screen or add, stored as zero or one.
 */
namespace UnityStandardAssets.ImageEffects
{
	[System.Serializable]
	public enum BloomScreenBlendMode
	{
		Screen = 0,
		Add = 1,
	}
}
