// Stand-in for NGUI's old UIImageButton: an image button whose sprite swaps are not shown here.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
}
