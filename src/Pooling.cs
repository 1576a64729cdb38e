using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out bricks: an inactive one it already holds, else a new copy of the brick prefab.
/// </summary>
public class Pooling : MonoBehaviour {

	public GameObject brick;
	List<GameObject> bricks = new List<GameObject>();

	public GameObject GetBrick()
	{
		foreach (GameObject pooled in bricks) {
			if (!pooled.activeInHierarchy) {
				return pooled;
			}
		}
		GameObject nBrick = Instantiate (brick);
		bricks.Add (nBrick);
		return nBrick;
	}
}
