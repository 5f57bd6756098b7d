/*
 * A component with no members; ExecuteInEditMode lets it run in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PanelHeader : MonoBehaviour {
}
