/*
 * Serializable lens flare style choice with explicit values from zero to two.
 */
namespace UnityStandardAssets.ImageEffects
{
	[System.Serializable]
	public enum LensflareStyle34
	{
		Ghosting = 0,
		Anamorphic = 1,
		Combined = 2,
	}
}
