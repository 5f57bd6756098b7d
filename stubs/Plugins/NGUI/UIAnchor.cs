// Stand-in for NGUI's UIAnchor: the container and pixel offset an object is anchored to, held as data.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public GameObject container;
	public Vector2 pixelOffset = Vector2.zero;
}
