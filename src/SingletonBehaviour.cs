using UnityEngine;

/// <summary>
/// Base of the game's one-of-a-kind components: instance is the one that registered itself, or
/// the first active one found.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T _instance;

	public static T instance
	{
		get
		{
			if(_instance == null)
				_instance = FindObjectOfType<T>();
			return _instance;
		}
	}
}
