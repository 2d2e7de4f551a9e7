/*
 * Supplies one shared T on demand. The first read of Instance searches the scene, and if nothing
 * is found it creates a new GameObject carrying T. That lookup runs under a static lock. Once any
 * instance of this closed type is destroyed, every later read logs a warning and returns null.
 */
using UnityEngine;

public class SingletonPersistent<T> : MonoBehaviour where T : MonoBehaviour {
	private static T _instance;
	private static object _lock = new object();
	
	public static T Instance {
		get {
			if (applicationIsQuitting) {
				Debug.LogWarning("[PersistentSingleton] Instance '"+ typeof(T) +
				                 "' already destroyed on application quit." +
				                 " Won't create again - returning null.");
				return null;
			}
			
			lock(_lock) {
				if (_instance == null) {
					_instance = (T)FindObjectOfType(typeof(T));
					
					// If the scene holds several objects of type T, the first one found is cached
					// and returned after an error is logged.
					if ( FindObjectsOfType(typeof(T)).Length > 1 ) {
						Debug.LogError("[PersistentSingleton] Something went really wrong " +
						               " - there should never be more than 1 singleton!" +
						               " Reopenning the scene might fix it.");
						return _instance;
					}
					
					if (_instance == null) {
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						singleton.name = "(PersistentSingleton) "+ typeof(T).ToString();
						
						// Only objects created here are kept across scene loads; an instance found
						// in the scene is used as it is.
						DontDestroyOnLoad(singleton);
						
						Debug.Log("[PersistentSingleton] An instance of " + typeof(T) +
						          " is needed in the scene, so '" + singleton +
						          "' was created with DontDestroyOnLoad.");
					} else {
						Debug.Log("[PersistentSingleton] Using instance already created: " +
						          _instance.gameObject.name );
					}
				}
				
				return _instance;
			}
		}
	}

	private static bool applicationIsQuitting = false;
	public void OnDestroy () {
		applicationIsQuitting = true;
	}
}
