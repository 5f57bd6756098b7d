using UnityEngine;

/// <summary>
/// A small preview of a level's board, shown in the level start popup.
/// </summary>
public class Minimap : MonoBehaviour
{
}
