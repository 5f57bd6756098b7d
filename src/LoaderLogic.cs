/*
 * Runs a loading screen. Without animation, it loads the main scene through ScenesLogic and passes
 * in its progress-bar callback. With animation, two coroutines run side by side: one reads a logo
 * image from disk through WWW, and the other loads build scene 1 in the background. The scene is
 * held before activation while the logo fades in from black, stays for a while, and fades out. The
 * two paths meet only through shared flags: the scene is released once animationFinished is set.
 * That happens after the fade-out, or at once when no texture is available.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoaderLogic : MonoBehaviour
{
	public const float FadeTime = 1.0f;
	private const float ShowTime = 5f;
	private const float ScaleTime = 0.5f;

	public Transform resizedTransform;
	public Transform cornerObject;
	public Transform bottomObject;

	public GameObject loadingObject;
	public MeshRenderer backgroundMesh;
	public MeshRenderer backgroundPixel;
	public SpriteRenderer rotatingObject;
	public SpriteRenderer alphaObject;
	public SpriteRenderer loading;
	public SpriteRenderer loadingThumb;
	public SpriteRenderer background;
	
	public bool animation;

	internal bool animationStarted = false;
	internal bool textureLoaded;
	internal bool levelsLoaded = false;
	internal bool animationFinished = false;

	public List<PrefabConfig >prefabConfig;

	private bool secondsCompleted = false; 
	private bool clicked = false;
	
	/// <summary>
	/// Static, set when the logo fade-out starts, so other code can read it after this loader is
	/// gone.
	/// </summary>
	public static bool WasBlackScreen = false;
	
	private void Awake()
	{
		PrefabLibrary.Add(this.prefabConfig);
		if(Application.isPlaying){

			SetProgress(0);
			if(animation)
			{
				PrepareAnimation();
			}
		}
	}
	
	private void Start()
	{
		if(Application.isPlaying){
			if(animation)
			{
				StartCoroutine(StartDownloadTexture(GetTextureFilename()));
				StartCoroutine(LoadMainMenuAndLogo());
			}
			else
			{
				ScenesLogic.LoadScene(Scenes.Main, SetProgress, this);
			}
		}
		Resize();
	}
	
	private void Update()
	{
		// Pulses between 0 and 1 on unscaled time, so the pulse keeps going even when the game's
		// time scale is changed.
		float alpha = (Mathf.Sin(Time.realtimeSinceStartup) + 1) / 2;
		
		if(rotatingObject != null)
		{
			rotatingObject.transform.Rotate(0.0f, 0.0f, 1f);
		}
		
		if(alphaObject != null)
		{
			alphaObject.color = new Color(1.0f, 1.0f, 1.0f, alpha);
		}
	}
	
	private void SetProgress(float progress)
	{
		if(loading != null)
		{
			// progress runs from 0 to 1 and stretches the bar along x. The thumb is then placed at
			// the bar's right edge, which is the bounds centre plus the bounds extent.
			loading.transform.localScale = new Vector3(progress, 1, 1);
		}
			
		if(loadingThumb != null && loading != null)
		{
			loadingThumb.transform.position = new Vector3(loading.renderer.bounds.center.x + loading.renderer.bounds.extents.x, loadingThumb.transform.position.y, loadingThumb.transform.position.z);
		}
	}
	
	private void PrepareAnimation()
	{
		// The logo mesh starts black and inactive until a texture arrives, and StartAnimation then
		// fades it in.
		backgroundPixel.transform.localPosition = Vector3.zero;
		backgroundMesh.transform.localPosition = Vector3.zero;
		backgroundMesh.material.color = Color.black;
		backgroundPixel.material.color = Color.black;
		
		NGUITools.SetActive(backgroundMesh.gameObject, false);
		
		ShowCorner();
		
		Resize();
	}
	
	private void Resize()
	{
		// Both resize steps write to resizedTransform.localScale, and the mesh step runs last, so
		// its result wins whenever the mesh has a texture.
		ResizeSpriteToScreen();
		MoveToCorner();
		ResizeMeshToScreen();
	}
	
	private void ResizeSpriteToScreen()
	{
		if(resizedTransform == null)
		{
			resizedTransform = transform;
		}
		
		if(background != null && background.sprite != null)
		{
			resizedTransform.localScale = new Vector3(1f, 1f, 1f);
			
			float textureWidth = background.sprite.bounds.size.x;
			float textureHeight = background.sprite.bounds.size.y;
			
			float maxHeight = Camera.main.orthographicSize * 2;
			float maxWidth = maxHeight / Screen.height * Screen.width;
			float scaleX = maxWidth / textureWidth;
			float scaleY = maxHeight / textureHeight;
			
			float sx = scaleX;
			float sy = scaleY;
			
			// Takes the larger scale on both axes so the image covers the screen and is cropped
			// rather than letterboxed. For example, an orthographic size of 5 on 1920x1080 gives
			// 17.78 by 10; a 10 by 10 sprite then gets 1.778 on both axes.
			if(scaleX > scaleY)
			{
				sy = scaleX;
			}
			
			if(scaleX < scaleY)
			{
				sx = scaleY;
			}
			resizedTransform.localScale = new Vector3(sx, sy, 1f);
		}
	}
	
	private void MoveToCorner()
	{
		float maxHeight = Camera.main.orthographicSize * 2;
		float maxWidth = maxHeight / Screen.height * Screen.width;
		
		if(cornerObject != null)
		{
			float x = 1f;
			// Places the corner object 1 unit in from the bottom-right and the bottom object 0.2
			// units above the bottom edge, in local units derived from the camera's height.
			cornerObject.localPosition = new Vector3(maxWidth / 2 - x, -maxHeight / 2 + x, 0);
		}
		if(bottomObject != null)
		{
			float y = 0.2f;
			bottomObject.localPosition = new Vector3(0, -maxHeight / 2 + y, 0);
		}
	}
	
	private void ResizeMeshToScreen()
	{
		if(resizedTransform == null)
		{
			resizedTransform = transform;
		}
		
		if(backgroundMesh != null && backgroundMesh.material != null && backgroundMesh.material.mainTexture != null)
		{
			resizedTransform.localScale = new Vector3(1f, 1f, 1f);
			
			int textureWidth = backgroundMesh.material.mainTexture.width;
			int textureHeight = backgroundMesh.material.mainTexture.height;

			float textureRatioX = 1.0f;
			float textureRatioY = 1.0f;
			
			// Scales the texture so its longer side is 1, keeping its aspect ratio. For example,
			// 1536x2048 gives ratios of 0.75 and 1.
			if(textureWidth > textureHeight)
			{
				textureRatioY = (float)textureHeight / (float)textureWidth;
			}
			else
			{
				textureRatioX = (float)textureWidth / (float)textureHeight;
			}
			
			float maxHeight = Camera.main.orthographicSize * 2;
			float maxWidth = maxHeight / Screen.height * Screen.width;
			
			float scaleX = maxWidth / (textureRatioX / 1f);
			float scaleY = maxHeight / (textureRatioY / 1f);
			
			float sx = scaleX;
			float sy = scaleY;
			
			if(scaleX > scaleY)
			{
				sy = scaleX;
			}
			
			if(scaleX < scaleY)
			{
				sx = scaleY;
			}
			// Continuing that example on a 17.78 by 10 view: scaleX is 23.7 and scaleY is 10, so
			// both become 23.7. The final scale is 17.78 by 23.7, which fills the width and
			// overflows the height.
			resizedTransform.transform.localScale = new Vector3(sx * textureRatioX, sy * textureRatioY, 1f);
			
		}
	}

	private static string GetTextureFilename()
	{
		string file;
		string dataPath = Application.dataPath;

		if(Application.platform == RuntimePlatform.OSXPlayer)
		{
			dataPath += "/../../";
		}
		else if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			dataPath += "/../";
		}
		
		if(Application.isEditor) {
			file = "file://" + dataPath + "/SplashScreens/iPadHighResPortraitSplashScreen1536x2048.png";
		} else {
			file = "file://" + dataPath + "/logo/logo.jpg";
		}
		Debug.Log("LogoScene texture: " + file);
		return file;
	}
	
	private IEnumerator StartDownloadTexture(string url)
	{
		Debug.Log("Start Downloading texsture: " + url);
		WWW www = new WWW(url);
		yield return www;
		
		Debug.Log("Finish Downloading: " + url);
		
		if(www.error != null)
		{
			Debug.Log("Downloading error:" + www.error);

			// On a load error it falls back to the background sprite's texture if there is one.
			// Otherwise it passes null, which skips the logo animation.
			if(background != null && background.material.mainTexture != null)
			{
				Debug.Log("setting fallback");
				SetTexture((Texture2D)background.material.mainTexture);
			}
			else
			{
				SetTexture(null);
			}
			www.Dispose();
		}
		else
		{
			Texture2D mTex = www.texture as Texture2D;
			if(mTex != null)
			{
				SetTexture(mTex);
			}
			else
			{
				Debug.Log("Null texture?");
				SetTexture(mTex);
			}
			www.Dispose();
		}
		
	}

	private void SetTexture(Texture2D mTex)
	{
		// Marked loaded even for a null texture, so the null path finishes the animation and does
		// not leave the scene load waiting.
		textureLoaded = true;
		Debug.Log("Setting texture loaded!");
		
		if(mTex != null)
		{
			backgroundMesh.material.mainTexture = mTex;
		
			StartAnimation();
		}
		else
		{
			Debug.LogError("texture is null! animationFinished! = true");
			AnimationFinish();
		}
	}
	
	private IEnumerator LoadMainMenuAndLogo()
	{
		Application.backgroundLoadingPriority = ThreadPriority.Low;

		AsyncOperation async = Application.LoadLevelAsync(1);
 		// With activation disabled, the async load stops at 0.9, so this loop ends there and the
 		// scene stays unactivated until animationFinished is set.
 		async.allowSceneActivation = false;
		
		while (async.progress < 0.9f)
		{
			SetProgress(async.progress);
 			yield return null;
 		}
		
		// Records that levels are loaded, which WaitingBeforeEndAnimation needs before it can end
		// the logo.
		if(!levelsLoaded)
		{
			HideProgress();
			levelsLoaded = true;
		}
		
		while(!animationFinished)
		{
			yield return null;
		}
 		Debug.Log("Animation finished and scenes loaded!");
		
		async.allowSceneActivation = true;
		
		yield return async;
	}
	
	public void StartAnimation()
	{
		if(textureLoaded)
		{
			if (!animationStarted)
			{	
				animationStarted = true;
				
				if(!animationFinished)
				{
					Resize();
					Debug.Log("Animate Logo color to white");
					NGUITools.SetActive(backgroundMesh.gameObject, true);
					// The fade from black to white starts after a delay of FadeTime, so it
					// completes 2 seconds after this call. The menu music starts 1.5 seconds in.
					TweenColor t = TweenColor.Begin(backgroundMesh.gameObject, FadeTime, Color.white);
					t.from = Color.black;
					t.delay = FadeTime;
					UIUtils.SetTimeout(delegate() {
						Music.Play(MusicTrackKind.MainMenu, false);
					}, 1500);
					EventDelegate.Set(t.onFinished, LogoShown, true);
				}
				else
				{
					Debug.Log("Animation already finished :/ no texture?!");
				}
			}
			else
			{
				Debug.LogError("Animation already started!!");
			}
		}
		else
		{
			Debug.LogError("Texture not loaded yet!");
		}
	}
	
	private void LogoShown()
	{
		Debug.Log("Logo shown, start coroutines 5 sec, click and wait for levels");
		StartCoroutine(WaitFor5Seconds());
		StartCoroutine(WaitingBeforeEndAnimation());
	}
	
	private IEnumerator WaitFor5Seconds()
	{
		yield return new WaitForSeconds(ShowTime);
		secondsCompleted = true;
		Debug.Log("Seconds completed");
	}
	
	private IEnumerator WaitingBeforeEndAnimation()
	{
		// Ends only once levels are loaded and either the 5-second hold or a click has happened.
		while(!levelsLoaded || (!secondsCompleted && !clicked))
		{
			yield return null;
		}
		
		EndAnimation();
	}
	
	private void EndAnimation()
	{
		Debug.Log("Animate Logo color to black");
		// Fades the logo to transparent white. AnimationFinish then sets the flag that lets
		// LoadMainMenuAndLogo activate the scene.
		TweenColor t = TweenColor.Begin(backgroundMesh.gameObject, FadeTime, new Color(1, 1, 1, 0));
		
		HideCorner();
		
		EventDelegate.Set(t.onFinished, AnimationFinish, true);
		WasBlackScreen = true;
	}
	
	private void AnimationFinish()
	{
		Debug.Log("Animation finished!");
		animationFinished = true;
	}

	private void HideProgress()
	{
		Debug.Log("Hiding Progress - levles loaded!");
		TweenScale t = TweenScale.Begin(loadingObject, ScaleTime, Vector3.zero);
		t.method = UITweener.Method.EaseIn;
		
	}
	
	private void HideCorner()
	{
		Debug.Log("Hiding corner - animation is about to finish!!");
		if(cornerObject != null){
			TweenScale t = TweenScale.Begin(cornerObject.gameObject, ScaleTime, Vector3.zero);
			t.method = UITweener.Method.EaseIn;
		}
	}
	
	private void ShowCorner()
	{
		Debug.Log("Showing corner - animation is about to begin.. when texture is ready");
		if(cornerObject != null){
			// Grows the corner object from zero to its fixed target scale and activates it so the
			// tween is visible.
			TweenScale t = TweenScale.Begin(cornerObject.gameObject, ScaleTime, Vector3.one*0.44415708f);
			t.method = UITweener.Method.EaseOut;
			t.from = Vector3.zero;
			NGUITools.SetActive(cornerObject.gameObject, true);
		}
	}
}
