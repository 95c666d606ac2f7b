/*
 * Inspector data for one level: vehicle start transform, timer length, level root, and objects
 * toggled when it loads.
 */
using UnityEngine;
[System.Serializable]
public class LevelInfo
{
	[SerializeField]
	public Transform vehiclePosition;

	[SerializeField]
	public float levelTime;

	[SerializeField]
	public GameObject parentLevelObject;

	[SerializeField]
	public GameObject[] objectsToEnable;

	[SerializeField]
	public GameObject[] objectsToDisable;
}
