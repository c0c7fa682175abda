/*
 * Serializable auto/on/off setting for HDR bloom, implicitly numbered zero to two.
 */
namespace UnityStandardAssets.ImageEffects
{
	[System.Serializable]
	public enum HDRBloomMode
	{
		Auto,
		On,
		Off,
	}
}
