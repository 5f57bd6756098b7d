/*
 * A MonoBehaviour subclass with no members or behaviour of its own.
 */
using UnityEngine;

public class SelectionObject : MonoBehaviour
{
}
