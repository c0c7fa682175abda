/*
 * Serializable water quality levels, where higher quality carries the larger number.
 */
namespace UnityStandardAssets.Water
{
	[System.Serializable]
	public enum WaterQuality
	{
		High = 2,
		Medium = 1,
		Low = 0
	}
}
