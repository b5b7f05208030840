using UnityEngine;

public class PoolManager : MonoBehaviour {
	/// <summary>
	/// Makes a copy of the prefab of that name from Resources.
	/// </summary>
	public static GameObject make (string prefabName) {
		return (GameObject)Instantiate(Resources.Load(prefabName, typeof(GameObject)));
	}
}
