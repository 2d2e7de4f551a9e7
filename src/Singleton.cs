/*
 * The first read of Instance finds a scene object of type T and caches it. If none exists, the
 * read returns null and the search runs again on the next read.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T _instance;
	private static object _lock = new object();
	
	public static T Instance {
		get {
			if (_instance == null) {
				_instance = (T)FindObjectOfType(typeof(T));
			}
			return _instance;
		}
	}
	
	private static bool applicationIsQuitting = false;
	public void OnDestroy () {
		applicationIsQuitting = true;
	}
}
