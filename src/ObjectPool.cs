using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes copies of prefab up to size, then moves the oldest one to where the next is asked for.
/// </summary>
public class ObjectPool : MonoBehaviour
{
	public GameObject prefab;
	public int size = 10;
	List<GameObject> spawned;

	void Awake()
	{
		spawned = new List<GameObject>();
	}

	public GameObject Spawn(Vector3 position)
	{
		GameObject item;
		if(spawned.Count < size)
		{
			item = Instantiate(prefab, position, Quaternion.identity) as GameObject;
		}
		else
		{
			item = spawned[0];
			spawned.RemoveAt(0);
			item.transform.position = position;
		}
		spawned.Add(item);
		return item;
	}

	public GameObject GetLast()
	{
		return spawned[spawned.Count - 1];
	}
}
