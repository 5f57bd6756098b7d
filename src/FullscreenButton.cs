/*
 * Declares an empty component, also run in edit mode, with no behavior.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FullscreenButton : MonoBehaviour {	
}
