// Stand-in for NGUI's UIButtonMessage: a click sends the named message to the target object (or to this one).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;

	public string functionName;

	void OnClick()
	{
		if (!string.IsNullOrEmpty(functionName))
		{
			(target != null ? target : gameObject).SendMessage(functionName, null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
