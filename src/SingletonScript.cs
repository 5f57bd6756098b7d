/*
 * Keeps one persistent instance per runtime type: the first instance to register is stored in a
 * static table shared by all subclasses, detached to the scene root and kept across scene loads.
 */
using UnityEngine;

public class SingletonScript : Script {
	public bool Master;
	
	protected static DictionaryFixed<System.Type, SingletonScript> singletons = new DictionaryFixed<System.Type, SingletonScript>();

	/// <summary>
	/// Returns true only on first registration. A later instance of the same type destroys its own
	/// GameObject, and an instance that is already registered gets false.
	/// </summary>
	protected bool RegisterSingleton() {
		if(Master) {
			return false;
		}
		
		if(singletons.ContainsKey(GetType())) {
			Destroy(gameObject);
			return false;
		}
		
		Master = true;
		singletons[GetType()] = this;
		// Moved to the root first, since DontDestroyOnLoad affects only root objects.
		transform.parent = null;
		DontDestroyOnLoad(gameObject);
		return true;
	}
	
	protected virtual void ManualInit() {
	}
}
