/*
 * Serializable two-level setting, basic or complex, stored as zero or one.
 */
namespace UnityStandardAssets.ImageEffects
{
	[System.Serializable]
	public enum TweakMode34
	{
		Basic = 0,
		Complex = 1,
	}
}
