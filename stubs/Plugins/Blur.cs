// Stand-in for the image-effect Blur behaviour on a camera: its shader and blur size held as data; nothing is drawn.
using UnityEngine;

public class Blur : MonoBehaviour
{
	public Shader blurShader;
	public float blurSize;
}
