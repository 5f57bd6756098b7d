// Stand-in for NGUI's UIDragScrollView: names the scroll view that dragging this object would scroll.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
