// Stand-in for NGUI's UIWidgetContainer: the base of the interactive controls.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
