/*
 * Holds scene-wide GUI settings in one static instance and offers static helpers that read from
 * it: popup and star sounds, a blur effect on the main camera that tweens in and out, star
 * particle bursts, and per-vertex text deformations. Awake registers the component as the
 * instance, and OnDestroy clears it only if it is still the registered one. While no instance is
 * registered, the helpers that need one return early or do nothing. ApplyTextDeformation picks one
 * of seven vertex routines by style, and each routine edits the vertex list in place.
 */
using UnityEngine;
using System;

public class GuiSettings : MonoBehaviour
{
	/// <summary>
	/// Shared by all the static helpers. The last GuiSettings to run Awake is the one registered
	/// here, and the field stays null until one does.
	/// </summary>
	static GuiSettings instance = null;
	
    public Rect PanelBackgroundAnchors = new Rect(0, 0, 0, 0);
	public Rect PanelBackgroundBigAnchors = new Rect(0, 0, 0, 0);
	
	public Rect CloseCrossAnchors = new Rect(0, 0, 0, 0);
	public Rect CloseCrossBigAnchors = new Rect(0, 0, 0, 0);
	
	public Rect ButtonAnchors = new Rect(0, 0, 0, 0);
	public UILabel ButtonDesign;
	
	public Rect ButtonGreenAnchors = new Rect(0, 0, 0, 0);
	public UILabel ButtonGreenDesign;
	
	public Rect ButtonBigAnchors = new Rect(0, 0, 0, 0);
	public UILabel ButtonBigDesign;
	
	public Rect ButtonRedAnchors = new Rect(0, 0, 0, 0);
	public UILabel ButtonRedDesign;
	
	public Rect HeaderPanelAnchors = new Rect(0, 0, 0, 0);
	public UILabel HeaderPanelDesign;
	public UILabel HeaderPanelDesign2;
	public Rect HeaderPanelTopAnchors = new Rect(0, 0, 0, 0);
	public Rect HeaderPanelBottomAnchors = new Rect(0, 0, 0, 0);
	public Rect HeaderPanelPanelBorderAnchors = new Rect(0, 0, 0, 0);
    
    public ParticleSystem starParticles = null;
    public Shader postEffectShader = null;
    public AudioClip starReceivedSound = null;
    public AudioClip openPopupSound = null;
    public AudioClip closePopupSound = null;

    /// <summary>
    /// Returned by GetBackgroundColor. A Color32 alpha of 158 out of 255 makes it about 62% opaque.
    /// </summary>
    public Color BackgroundCloserColor = new Color32(0, 0, 0, 158);
	
	public int GuiMapWidth = 720;
	public int GuiMapHeight = 1280;
	
	public UIBasicSprite.Type PanelBorderType = UIBasicSprite.Type.Sliced;
	public UIBasicSprite.AdvancedType PanelBorderCenter = UIBasicSprite.AdvancedType.Sliced;
	public UIBasicSprite.Type PanelBackgroundType = UIBasicSprite.Type.Filled;

	/// <summary>
	/// These tween values are compile-time constants, so they cannot be edited in the Inspector and
	/// changing them needs a rebuild.
	/// </summary>
	public const UITweener.Method OpenMethod = UITweener.Method.BounceOut;
	public const UITweener.Method CloseMethod = UITweener.Method.EaseIn;
	public const float ShowHideTime = 0.3f;
	public const float ShowHidePosition = -520;
	public const float ShowHidePositionClose = 520;
	
	public Sprite SalamanderNormal = null;
	public Sprite SalamanderSad = null;
	public Sprite SalamanderHappy = null;
	public GameObject BottomDecorations = null;
	
	void Awake()
	{
		SetInstance(this);
	}
	
	void OnDestroy()
	{
		// This check keeps a newer instance registered when an older one is destroyed after it.
		if(GetInstance() == this)
			SetInstance(null);
	}

	/// <summary>
	/// A public instance method that writes the static field, so any GuiSettings object can replace
	/// the registered instance.
	/// </summary>
	public void SetInstance(GuiSettings inst)
	{
		instance = inst;
	}
	
	public static GuiSettings GetInstance()
	{
		return instance;
	}
    
    /// <summary>
    /// Each Play helper returns silently when there is no instance or no clip is assigned, and
    /// otherwise plays the clip through SoundUtils with a volume factor of 1.
    /// </summary>
    public static void PlayOpenPopupSound()
    {
        if(GetInstance() == null)
            return;
        if(GetInstance().openPopupSound == null)
            return;
        SoundUtils.PlaySound(GetInstance().openPopupSound, 1f);
    }
    
    public static void PlayStarReceivedSound()
    {
        if(GetInstance() == null)
            return;
        if(GetInstance().starReceivedSound == null)
            return;
        SoundUtils.PlaySound(GetInstance().starReceivedSound, 1f);
    }
    
    public static void PlayClosePopupSound()
    {
        if(GetInstance() == null)
            return;
        if(GetInstance().closePopupSound == null)
            return;
        SoundUtils.PlaySound(GetInstance().closePopupSound, 1f);
    }

    public Color GetBackgroundColor()
	{
 		return BackgroundCloserColor;	
	}

	/// <summary>
	/// These three flags return false in every case, whatever the instance state.
	/// </summary>
	public static bool HasButtonStartBounceAnimation()
	{
		return false;
	}
	
	public static bool HasPopupScaleAnimation()
	{
		return false;
	}

	public static bool UpdateButtonScale()
	{
		return false;
	}
	
	/// <summary>
	/// Changes verts in place. Left and right are the text's horizontal extent, which most styles
	/// use to map each vertex x to the range 0..1. None, and any style without a case below, leaves
	/// the vertices unchanged.
	/// </summary>
	public static void ApplyTextDeformation(BetterList<Vector3> verts, float left, float right, UILabel.DeformationStyle deformationStyle, float deformationValue, string text)
	{
		switch (deformationStyle)
		{
			case UILabel.DeformationStyle.None: 		// нет деформации
				break;
			case UILabel.DeformationStyle.Radial:  		// радиальный (поворот всего текста вокруг определенного центра)
				ApplyTextRadialDeformation(verts, deformationValue, left, right);
				break;
			case UILabel.DeformationStyle.RadialPlain:
				ApplyTextRadialPlainDeformation(verts, deformationValue, left, right);
				break;
			case UILabel.DeformationStyle.Wave:
				ApplyTextWaveDeformation(verts, deformationValue, left, right);
				break;
			case UILabel.DeformationStyle.Sin:			// классический синус (каждая буква сдвигается по синусу вверх или вниз пропорционально своему местоположению)
				ApplyTextSinDeformation(verts, deformationValue, left, right);
				break;
			case UILabel.DeformationStyle.Vertical: 		// растянутый по вертикали (ну типа шоб текст занял вертикальное пространство)
				ApplyTextVerticalDeformation(verts, deformationValue, left, right);
				break;
			case UILabel.DeformationStyle.Squeez:
				ApplyTextSqueezDeformation(verts, deformationValue, left, right);
				break;
			case UILabel.DeformationStyle.RandomRotate:	// в словии рандома буквы поворачиваются вокруг своего центра
				ApplyTextRandomRotateDeformation(verts, deformationValue, left, right, text);
				break;					
		}
	}
	//---------------------------------------------------------------------------------------------------------------------------
	static void ApplyTextWaveDeformation(BetterList<Vector3> verts, float deformationValue, float left, float right)
	{
		// Since sin(πx)cos(πx) equals ½·sin(2πx), the offset is zero at both ends and in the
		// middle, +½·value at a quarter and −½·value at three quarters. For deformationValue 10 at
		// x = 0.25 the offset is 10·0.707·0.707 = 5.
		int i=0;
		foreach (Vector3 v in verts)
		{
			float x = (v.x - left) / (right - left);
			verts[i] = new Vector3(v.x, v.y + deformationValue * Mathf.Sin(x*Mathf.PI)*Mathf.Cos(x*Mathf.PI), v.z);
			i++;
		}
	}
	static void ApplyTextSinDeformation(BetterList<Vector3> verts, float deformationValue, float left, float right)
	{
		// Makes a single arch: the offset is 0 at both edges and the full deformationValue at the
		// centre. For example, value 10 at x = 0.5 gives +10.
		int i=0;
		foreach (Vector3 v in verts)
		{
			float x = (v.x - left) / (right - left);
			verts[i] = new Vector3(v.x, v.y + deformationValue * Mathf.Sin(x * Mathf.PI), v.z);
			i++;
		}
	}
	static void ApplyTextSqueezDeformation(BetterList<Vector3> verts, float deformationValue, float left, float right)
	{
		int i=0;  
		foreach (Vector3 v in verts)
		{
			// The offset depends on the vertex index, not its position, so the four corners of one
			// glyph get different shifts. For example, i = 0 gives 0, i = 1 gives +0.84·value and
			// i = 2 gives +0.91·value.
			verts[i] = new Vector3(v.x, v.y + deformationValue * Mathf.Sin(i), v.z);
			i++;
		}
	}
	static void ApplyTextRadialDeformation(BetterList<Vector3> verts, float degree, float left, float right)
	{
		float charLen = right - left;
		// Degree is the half-angle of the arc. When it is near zero, the early return avoids
		// dividing by sin(0) below.
		if (Math.Abs(degree) < 0.0001f)
			return;
		float sideRad = degree * Mathf.Deg2Rad;
		// The radius is half the width divided by the sine of the half-angle. A width of 200 at
		// 30° gives 100 / 0.5 = 200.
		float rad = charLen / 2 / Mathf.Sin(sideRad);
		Vector3 center = new Vector3((right + left) / 2, -rad, 0);
		Vector3 upCenterDeformer = new Vector3();
		// Vertices are read four at a time, one quad per glyph, so the list size must be a
		// multiple of 4.
		for (int i = 0; i < verts.size; i += 4)
		{
			Vector3 v0 = verts[i];
			Vector3 v1 = verts[i + 1];
			Vector3 v2 = verts[i + 2];
			Vector3 v3 = verts[i + 3];
			Vector3 lineNormCenter = new Vector3((v0.x + v1.x + v2.x + v3.x) / 4, 0, 0);
			// The glyph angle runs linearly from 90°+degree at the left edge to 90°−degree at the
			// right. With 30°, a glyph centred at the midpoint gets 90° and sits at the top of the
			// arc.
			float lineAngle = Mathf.Lerp(Mathf.PI / 2 + sideRad, Mathf.PI / 2 - sideRad, (lineNormCenter.x - left) / charLen);
			Vector3 lineCenter = new Vector3(center.x + Mathf.Cos(lineAngle) * rad, Mathf.Sin(lineAngle) * rad);
			Vector3 diff = lineCenter - lineNormCenter;
			// The first glyph's offset is saved, and its vertical part is subtracted from every
			// glyph. The first glyph therefore keeps its original height, and the others follow
			// the curve relative to it.
			if (i == 0)
			{
				upCenterDeformer = diff;
			}
			diff += new Vector3(0, -upCenterDeformer.y, 0);
			// Each corner is rotated by lineAngle − 90° about the point (glyph centre x, 0), which
			// tilts the glyph to the arc's tangent. The corner is then shifted by diff.
			for (int j = 0; j < 4; j++)
			{
				// local transform
				Vector3 p = verts[i + j] - lineNormCenter;
				float tethaP = Mathf.Atan2(p.y, p.x);
				float phi = tethaP + lineAngle - Mathf.PI / 2; // rotation
				// move the character
				verts[i + j] = lineNormCenter + new Vector3(Mathf.Cos(phi) * p.magnitude, Mathf.Sin(phi) * p.magnitude) + diff;
			}
		}
	}
	
	static void ApplyTextRandomRotateDeformation(BetterList<Vector3> verts, float degree, float left, float right, string text)
	{
		// Uses the same quad-per-glyph layout as the radial style. Quad n reads character n of
		// text, so text must hold at least one character per quad.
		if (Math.Abs(degree) < 0.0001f)
			return;
		float sideRad = degree * Mathf.Deg2Rad;
		float rnd = 0;
		for (int i = 0; i < verts.size; i += 4)
		{
			Vector3 v0 = verts[i];
			Vector3 v1 = verts[i + 1];
			Vector3 v2 = verts[i + 2];
			Vector3 v3 = verts[i + 3];
			Vector3 lineNormCenter = (v0 + v1 + v2 + v3) / 4;
			// A repeatable pseudo-random value: add the character code scaled by 1/255 to the
			// running value, multiply by 1.997 and keep the fraction. For a first character 'A'
			// (65): 65/255 ≈ 0.255, and × 1.997 gives ≈ 0.509. The resulting angle is (−1 +
			// 2·0.509)·sideRad ≈ 0.018·sideRad. The same text always gives the same tilts.
			rnd = (rnd + text[i/4] / (float)byte.MaxValue) * 1.997f;
			rnd = rnd - (float)Math.Floor(rnd); // get fraction
			// Maps the fraction in 0..1 to an angle between −degree and +degree. Each glyph is
			// then rotated about its own full centre, with no shift.
			float lineAngle = (-1 + 2 * rnd)*sideRad;
			for (int j = 0; j < 4; j++)
			{
				// local transform
				Vector3 p = verts[i + j] - lineNormCenter;
				float tethaP = Mathf.Atan2(p.y, p.x);
				float phi = tethaP + lineAngle; // rotation
				// move the character
				verts[i + j] = lineNormCenter + new Vector3(Mathf.Cos(phi) * p.magnitude, Mathf.Sin(phi) * p.magnitude);
			}
		}
	}
	
	static void ApplyTextRadialPlainDeformation(BetterList<Vector3> verts, float dagree, float left, float right)
	{
		int i = 0;
		foreach (Vector3 v in verts)
		{
			float x = (v.x - left) / (right - left);
			// Pushes the ends outward and lifts the middle. At x = 0 a vertex moves left by
			// dagree, at x = 1 it moves right by dagree, and at x = 0.5 it moves up by dagree with
			// no horizontal shift.
			verts[i] =  new Vector3(v.x - dagree * Mathf.Cos(x * Mathf.PI), v.y + dagree * Mathf.Sin(x * Mathf.PI), v.z);
			i++;
		}
	}
	static void ApplyTextVerticalDeformation(BetterList<Vector3> verts, float dagree, float left, float right)
	{
		int i = 0;
		foreach (Vector3 v in verts)
		{
			float x = (v.x - left) / (right - left);
			// A straight tilt about the centre: the left edge drops by dagree/2 and the right edge
			// rises by dagree/2.
			verts[i] = new Vector3(v.x, v.y + dagree * (x - 0.5f), v.z);
			i++;
		}
	}
	//---------------------------------------------------------------------------------------------------------------------------
	
	public static UnityEngine.Object AddPostEffect(UnityEngine.Object postEffectOld)
	{
		// Destroys any previous effect first, so callers can pass back the last returned value.
		// Returns the new Blur for RemovePostEffect, or null when there is no instance, no shader
		// or no main camera.
		if (postEffectOld != null)
            UnityEngine.Object.Destroy(postEffectOld);
        if(GetInstance() != null && GetInstance().postEffectShader != null)
		{
            GameObject cam = null;
            if(UnityEngine.Camera.main != null)
                cam = UnityEngine.Camera.main.gameObject;
            if(cam == null)
                return null;
			Blur postEffect = cam.AddComponent<Blur>();
			postEffect.blurShader = GetInstance().postEffectShader;
			// Ramps blurSize from 0 up to 4 over 0.2 seconds.
			TweenDelegate.Begin(postEffect.gameObject, 0.2f, (float f, bool finished) => {
				postEffect.blurSize = f * 4;
			});
			return postEffect;
		}
		return null;
	}
	
	public static void RemovePostEffect(UnityEngine.Object postEffect)
	{
		if (postEffect != null)
		{
			// Only a Blur is faded out. Any other object passed in is left as it is.
			Blur blurEffect = postEffect as Blur;
			if (blurEffect != null)
			{
				float blurSize = blurEffect.blurSize;
				// The fade is driven from a temporary object. That object is destroyed when the
				// tween finishes, whether or not the Blur still exists.
				GameObject go = new GameObject("BlurRemover");
				TweenDelegate.Begin(go, 0.2f, (float progress, bool finished) => {
					if (blurEffect != null) // prevent from slow start-stop blurring-unblurring
					{
						float remaining = 1 - progress;
						// Fades from the size captured at the start down to 0, cut to whole
						// numbers. For example, size 4 at progress 0.6 gives (int)(0.4·4) = 1.
						blurEffect.blurSize = (int)(remaining * blurSize);
						if (finished)
						{
							// At the end the Blur is disabled, then destroyed along with the
							// temporary object.
							blurEffect.enabled = false;
							UnityEngine.Object.Destroy(go);
							UnityEngine.Object.Destroy(blurEffect);
						}
					}
					else if (finished)
						UnityEngine.Object.Destroy(go);
				});

			}
		}
	}
	
	/// <summary>
	/// Ignores both arguments and returns an empty array.
	/// </summary>
	public static Vector2[] Makeuv2(BetterList<Vector2> uvs, BetterList<Vector3> verts)
	{
		BetterList<Vector2> uv2 = new BetterList<Vector2>();
		return uv2.ToArray();
	}
	
	public static void SpawnStarParticles(GameObject icon)
	{
        // The sound is tried before, and separately from, the particle prefab check.
        PlayStarReceivedSound();
		GuiSettings gui = GuiSettings.GetInstance();
		if (gui != null)
		{
			ParticleSystem particlesPrefab = gui.starParticles;
			if (particlesPrefab != null)
			{
				// The prefab is created as a child of icon and emits 30 particles in one burst.
				// The new object is not destroyed here.
				ParticleSystem ps = NGUITools.AddChild(icon, particlesPrefab.gameObject).GetComponent<ParticleSystem>();
				ps.Emit(30);
			}
		}
	}
}
