/*
 * Scrolls the main texture of this renderer's shared material by offsetAnimation units per second.
 * Because the material is shared, every renderer using it scrolls too. Example: (0.5, 0) moves the
 * offset by 1 along X after 2 seconds.
 */
using UnityEngine;

public class TextureOffsetAnimation : MonoBehaviour
{
	private Renderer thisRenderer;

	private Material material;

	public Vector2 offsetAnimation = new Vector2(0f, 0f);

	private Vector2 offset = new Vector2(0f, 0f);

	private void Awake()
	{
		this.thisRenderer = base.GetComponent<Renderer>();
		this.material = this.thisRenderer.sharedMaterial;
	}

	private void Update()
	{
		// Fetches the material again if it was missing at Awake.
		if (this.material == null && this.thisRenderer != null)
		{
			this.material = this.thisRenderer.sharedMaterial;
		}
		if (this.material != null)
		{
			this.offset += this.offsetAnimation * Time.deltaTime;
			this.material.SetTextureOffset("_MainTex", this.offset);
		}
	}
}
