/*
 * Base MonoBehaviour that adds a component lookup which throws when the component is missing, plus
 * loading and cloning of Transform prefabs by Resources path.
 */
using UnityEngine;
using System;

public class Script : MonoBehaviour {
	public T GetComponentAssert<T>() where T : Component {
		T component = gameObject.GetComponent<T>();
		if(component == null) {
			throw new Exception(string.Format("Cannot find component {0}", typeof(T).Name));
		}
		return component;
	}
	
	public Transform GetPrefab(string name) {
		return Resources.Load(name, typeof(Transform)) as Transform;
	}
	
	public Transform InstantiatePrefab(string name) {
		return Instantiate(GetPrefab(name)) as Transform;
	}
}
