// Stand-in for NGUI's UIButtonScale: a hover and press scale effect, which has nothing to show here.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
}
