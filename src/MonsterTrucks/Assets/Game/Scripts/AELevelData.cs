/*
 * Serializable record of per-level numbers, plus a private tween-type field.
 */
using UnityEngine;

[System.Serializable]
public class AELevelData
{
	public int max;
	public int target;
	public int range;
	public float speed;
	
	LeanTweenType type;
	
}
