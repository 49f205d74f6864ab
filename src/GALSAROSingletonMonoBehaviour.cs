/*
 * Keeps one live component per subclass T: Instance finds and caches the first T in the scene, and
 * Awake destroys the game object of any other copy.
 */
using UnityEngine;

public class GALSAROSingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance {
		get {
			// Unity's overloaded null check is also true after the cached object is destroyed, so
			// the scene is searched again.
			if (instance == null) {
				instance = (T)FindObjectOfType (typeof(T));
			}
			return instance;
		}
	}

	public Transform Transform { get; private set; }

	protected virtual void Awake ()
	{
		CheckInstance ();
		Transform = instance.transform;
	}

	protected bool CheckInstance ()
	{
		if (this == Instance) {
			return true;
		} else {
			Destroy (this.gameObject);
			return false;
		}
	}
}
