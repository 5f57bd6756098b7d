// Stand-in for NGUI's UIToggledObjects: shows the activate list and hides the deactivate list while the object's toggle is on.
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	protected virtual void Awake()
	{
		UIToggle toggle = GetComponent<UIToggle>();
		if (toggle != null)
		{
			EventDelegate.Add(toggle.onChange, Toggle);
		}
	}

	public void Toggle()
	{
		bool state = UIToggle.current.value;
		if (!enabled)
		{
			return;
		}
		foreach (GameObject go in activate)
		{
			NGUITools.SetActive(go, state);
		}
		foreach (GameObject go in deactivate)
		{
			NGUITools.SetActive(go, !state);
		}
	}
}
