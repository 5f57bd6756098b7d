/*
 * Drives a small options menu: it wires its buttons in Awake, lays out two button groups, and
 * opens or closes the options panel with tweens. Layout runs in Start and again whenever
 * SyncSocialButtons changes which social buttons are active. The flag optionPanelShown and the
 * stored post-effect handle must stay paired: ShowPanel sets both and HidePanel clears them. When
 * alignHorizontal is set, the panel never opens or closes, and the second group is laid out as a
 * row instead of an arc.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class LanguageSelectorSmall : MonoBehaviour
{
	/// <summary>
	/// Set only in play mode by Awake. The static Sync uses it and does nothing while it is null.
	/// </summary>
	public static LanguageSelectorSmall instance;
	public CustomLanguageButton smallLanguageButton;
	public List<Transform> firstButtonList;
	public List<Transform> secondButtonList;
	public UIButton optionsButton;
	public GameObject optionsPanel;
	public UISprite backgroundFade;
	public UIButton facebookGroupButton;
	public string facebookGroupUrl;
	public UIButton okGroupButton;
	public string okGroupUrl;
	public UIButton musicToggleButton;
	public UIButton soundToggleButton;
	public UIButton screenshotButton;
	public UIButton fullscreenButton;
	public UIButton helpButton;
	public UIButton exitButton;
	public bool alignHorizontal;
	public bool alignFromCenter;
	public int secondRadialStart;
	public int secondButtonSizeX = 205;
	public int secondButtonSizeY = 205;
	public int secondRadialSize = 90;
	/// <summary>
	/// True between ShowPanel and HidePanel; ToggleOptions uses it to pick which of the two to
	/// call.
	/// </summary>
	internal bool optionPanelShown;

	/// <summary>
	/// Handle returned by GuiSettings.AddPostEffect in ShowPanel, handed back to RemovePostEffect
	/// in HidePanel, and passed in again on the next show.
	/// </summary>
	private UnityEngine.Object postEffect;

	internal void SetLanguageAction(Action onChangeAction)
	{
		smallLanguageButton.action = onChangeAction;
	}
	
	private void RealignButtons(){
		AlignFirstButtons();
		AlignSecondButtons();
	}
	
	private void AlignFirstButtons()
	{
		// Counts only active, non-null buttons, so hidden buttons leave no gap: the first visible
		// one sits at y 0, the next at -110, and so on.
		int i = 0;
		foreach(Transform btn in firstButtonList){
			if(btn != null && btn.gameObject.activeSelf){
				btn.localPosition = new Vector3(0, -110*i, 0);
				i++;
			}
		}
	}
	
	private void AlignSecondButtons(){
		// Null and inactive buttons are left out first, so the spacing maths sees only buttons
		// that will be drawn.
		List<Transform> activeButtonList = new List<Transform>();
		foreach(Transform btn in secondButtonList){
			if(btn != null && btn.gameObject.activeSelf){
				activeButtonList.Add(btn);
			}
		}
		
		if(alignHorizontal)
		{
			AlignHorizontal(activeButtonList);
		}
		else
		{
			AlignRadial(activeButtonList);
		}
	}
	
	private void AlignRadial(List<Transform> list){
		int i = 0;
		foreach(Transform btn in list){
			// totalSize is 180 divided by the arc in degrees, so PI/totalSize is the arc in
			// radians; for example, 90 gives 2 and PI/2.
			float totalSize = 180f/secondRadialSize;
			float secondShift = (float)(secondRadialStart*Math.PI)/180;
			// Spreads buttons evenly from secondRadialStart across the arc; with three buttons and
			// a 90 degree arc they sit at 0, 45 and 90 degrees. A single button sits at the start.
			float angle = (list.Count > 1 ? (float)i/(list.Count-1) : 0f)*(Mathf.PI/totalSize)+secondShift;
			// Sine on x and cosine on y measure the angle clockwise from straight up. At 0 a
			// button sits at (0, 205) with the default sizes, and at 90 degrees it sits at (205,
			// 0).
			float x = secondButtonSizeX*Mathf.Sin(angle);
			float y = secondButtonSizeY*Mathf.Cos(angle);
			btn.localPosition = new Vector3(x, y, 0);
			i++;
		}
	}
	
	private void AlignHorizontal(List<Transform> list){
		int i = 0;
		int count = list.Count;
		foreach(Transform btn in list){
			float x = (secondButtonSizeX)*i;
			// The row is horizontal: every button keeps y at zero.
			float y = 0;
			if(alignFromCenter)
			{
				// Shifts the row left by half its span. Three buttons at 205 apart go from 0, 205,
				// 410 to -205, 0, 205.
				btn.localPosition = new Vector3(x-((count-1)/2f)*secondButtonSizeX, y, 0);
			}
			else
			{
				btn.localPosition = new Vector3(x, y, 0);
			}
			i++;
		}
	}
	
	void Update(){
		// The back button toggles the menu only when no in-game popup is open.
		if(!IngamePopup.PopupsShown() && Utils.BackButtonWasPressed()){
			ToggleOptions(gameObject);
		}
	}
	
	void Awake()
	{
		// With ExecuteInEditMode this also runs in the editor, so all wiring and hiding is limited
		// to play mode.
		if(Application.isPlaying){
			instance = this;
			CustomLocalization.Check();
			// A button whose URL is empty is hidden instead of being wired. SyncSocialButtons,
			// called just below, can still change its visibility.
			if(facebookGroupButton != null && facebookGroupUrl != string.Empty){
				UIEventListener.Get(facebookGroupButton.gameObject).onClick = delegate(GameObject obj) {
					Utils.OpenURL(facebookGroupUrl);
				};
			}else if(facebookGroupButton != null){
				NGUITools.SetActive(facebookGroupButton.gameObject, false);
			}
			
			if(okGroupButton != null && okGroupUrl != string.Empty){
				UIEventListener.Get(okGroupButton.gameObject).onClick = delegate(GameObject obj) {
					Utils.OpenURL(okGroupUrl);
				};
			}else if(okGroupButton != null){
				NGUITools.SetActive(okGroupButton.gameObject, false);
			}
			
			SyncSocialButtons();
			
			UIEventListener.Get(musicToggleButton.gameObject).onClick = delegate(GameObject obj) {
				SoundUtils.ToggleMusic();
				SyncSound();
			};
			
			UIEventListener.Get(soundToggleButton.gameObject).onClick = delegate(GameObject obj) {
				SoundUtils.ToggleSound();
				SyncSound();
			};
			
			UIEventListener.Get(fullscreenButton.gameObject).onClick = delegate(GameObject obj) {
				Utils.ToggleFullscreen();
			};
			
			if(screenshotButton != null)
			{
				UIEventListener.Get(screenshotButton.gameObject).onClick = delegate(GameObject obj) {
					Debug.Log("Virubajem pauzu!");
					// Hides the panel at once, without tweens, before the screenshot is taken.
					HidePanel(true);
					GuiBase.TakeScreenshot();
				};
			}
			
			if(exitButton != null)
			{
				UIEventListener.Get(exitButton.gameObject).onClick = delegate(GameObject obj) {
					QuitGame();
				};
			}
				
			if(optionsButton != null)
			{
				UIEventListener.Get(optionsButton.gameObject).onClick = ToggleOptions;
			}
			
			if (helpButton != null)
			{
				helpButton.onClick.Clear();
				EventDelegate.Set(helpButton.onClick, ShowTutorialPopup);
			}
			
			NGUITools.SetActive(fullscreenButton.gameObject, GlobalSetup.allowFullScreen);
			
			if(screenshotButton != null)
			{
				NGUITools.SetActive(screenshotButton.gameObject, GlobalSetup.allowScreenShots);
			}
			
			smallLanguageButton.CheckVisibility();
			// The language button's action toggles the options panel, so picking a language closes
			// an open menu.
			SetLanguageAction(delegate() {
				ToggleOptions(null);
			});
			
			if (optionsPanel != null)
			{
				UIPanel p = optionsPanel.GetComponent<UIPanel>();
				if (p != null)
				{
					// The panel starts transparent and inactive, matching optionPanelShown being
					// false, so the first ShowPanel fades it in from nothing.
					p.alpha = 0;
				}
			}
			
			if (backgroundFade != null)
			{
				NGUITools.SetActive(backgroundFade.gameObject, false);
			}
			
			if(optionsPanel != null)
			{
				NGUITools.SetActive(optionsPanel.gameObject, false);
			}
		}
	}
	
	private void ShowTutorialPopup()
	{
		TutorialPopup.ShowPopup(null);
	}
	
	/// <summary>
	/// The Facebook button is hidden here in every case. The OK button is shown only with a
	/// non-empty URL and a partner of Ok or OkAndroid. Layout runs again afterwards because the set
	/// of active buttons may have changed.
	/// </summary>
	public void SyncSocialButtons(){
		if(facebookGroupButton != null){
			NGUITools.SetActive(facebookGroupButton.gameObject, false);
		}

		if(okGroupButton != null){
			if(okGroupUrl != string.Empty && (PartnerSetup.partner == PartnerKind.Ok || PartnerSetup.partner == PartnerKind.OkAndroid)){
				NGUITools.SetActive(okGroupButton.gameObject, true);
			}else{
				NGUITools.SetActive(okGroupButton.gameObject, false);
			}
		}
		
		RealignButtons();
	}
	
	public static void Sync(){
		if(instance != null){
			instance.SyncSocialButtons();
		}
	}

	void Start ()
	{
		if(exitButton != null)
		{
			if(The.gameLogic != null)
			{
				NGUITools.SetActive(exitButton.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(exitButton.gameObject, false);
			}
			NGUITools.SetActive(exitButton.gameObject, true);
		}
		if(helpButton != null)
		{
			NGUITools.SetActive(helpButton.gameObject, TutorialPopup.PopupExists());
		}
		
		// Runs after the exit and help buttons get their visibility, so the layout counts them
		// correctly.
		RealignButtons();
	}

	/// <summary>
	/// Chooses the first match: the world map loads the menu, a running mission asks through a
	/// popup, otherwise the app quits. In every case the options menu is toggled afterwards.
	/// </summary>
	private void QuitGame()
	{
		// From the world map the menu is loaded instead.
		if(WorldMapLogic.GetInstance() != null)
		{
			ScenesLogic.LoadMenu();
		}
		else if(The.gameLogic != null)
		{
			QuitMissionPopup.ShowPopup(null);
		}
		else
		{
			Integration.NotifyWhenLivesFull(false);
			Application.Quit();
		}
		ToggleOptions(null);
	}
	
	internal void ToggleOptions(GameObject go)
	{
		// In horizontal mode nothing toggles and optionPanelShown stays as it is.
		if(!alignHorizontal)
		{
			if(!optionPanelShown)
			{
				ShowPanel();
			}
			else
			{
				HidePanel();
			}
		}
	}
	
	private void HidePanel(bool instant = false)
	{
		if(alignHorizontal){
			Debug.Log("Not hiding panel - is alignHorizontal");
			return;
		}

		if(instant)
		{
			if (backgroundFade != null)
			{
				backgroundFade.alpha = 0;
				NGUITools.SetActive(backgroundFade.gameObject, false);
			}
			
			if(optionsPanel != null)
			{
				// Sets the same half scale and zero alpha that ShowPanel tweens from, so the next
				// show starts from a consistent state.
				optionsPanel.transform.localScale = Vector3.one*0.5f;
				UIPanel p = optionsPanel.GetComponent<UIPanel>();
				if(p != null)
				{
					p.alpha = 0;
				}
				NGUITools.SetActive(optionsPanel.gameObject, false);
			}
		}
		else
		{
			if (backgroundFade != null)
			{				
				TweenAlpha t = TweenAlpha.Begin(backgroundFade.gameObject, 0.2f, 0);
				// The fade object is deactivated only when its tween finishes. Deactivating it
				// earlier would cut the fade short.
				EventDelegate.Set(t.onFinished, delegate() {
					NGUITools.SetActive(backgroundFade.gameObject, false);
				}, true);
			}
			
			if(optionsPanel != null)
			{
				TweenScale t = TweenScale.Begin(optionsPanel, 0.2f, Vector3.one*0.5f);
				t.method = UITweener.Method.EaseIn;
				TweenAlpha t2 = TweenAlpha.Begin(optionsPanel, 0.2f, 0);
				EventDelegate.Set(t2.onFinished, delegate() {
					NGUITools.SetActive(optionsPanel.gameObject, false);
				}, true);
			}
		}
		optionPanelShown = false;
		// Runs for both instant and tweened hides, so the post effect goes away at once even while
		// the panel is still fading.
		GuiSettings.RemovePostEffect(this.postEffect);
	}
	
	private void ShowPanel()
	{
		if(alignHorizontal){
			Debug.Log("Not showing panel - is alignHorizontal");
			return;
		}
		
		if (backgroundFade != null)
		{
			backgroundFade.alpha = 0;
			NGUITools.SetActive(backgroundFade.gameObject, true);
			TweenAlpha t = TweenAlpha.Begin(backgroundFade.gameObject, 0.6f, 0.5f);
			t.method = UITweener.Method.EaseOut;
			EventDelegate.Set(t.onFinished, delegate() {
			}, true);
		}

		if(optionsPanel != null)
		{
			TweenScale t = TweenScale.Begin(optionsPanel, 0.6f, new Vector3(1, 1, 1));
			// The panel grows from half size and fades in over 0.6 seconds. It is activated before
			// the alpha tween starts so the tween is visible.
			t.from = Vector3.one*0.5f;
			t.method = UITweener.Method.BounceIn;
			NGUITools.SetActive(optionsPanel.gameObject, true);
			TweenAlpha t2 = TweenAlpha.Begin(optionsPanel, 0.6f, 1);
			EventDelegate.Set(t2.onFinished, delegate() {
			}, true);
		}
		optionPanelShown = true;
		
		// The returned handle is kept so HidePanel can remove this same effect.
		this.postEffect = GuiSettings.AddPostEffect(this.postEffect);
	}
	
	
	void OnEnable()
	{
		// Each time the menu is enabled, the toggle sprites are refreshed to the current sound,
		// music and fullscreen state.
		SyncSound();
		SyncFullScreen();
	}
	
	public void SyncSound()
	{
		if(soundToggleButton != null)
		{
			if(!SoundUtils.IsSoundMuted()) {
				// The sprite reflects the current state: "sound-on" while sound is not muted. The
				// click handlers in Awake call this right after toggling.
				SdUtils.SetSpriteName(soundToggleButton.transform, "sound-on");
			} else {
				SdUtils.SetSpriteName(soundToggleButton.transform, "sound-off");
			}
		}
		
		if(musicToggleButton != null)
		{
			if(!SoundUtils.IsMusicMuted())
			{
				SdUtils.SetSpriteName(musicToggleButton.transform, "music-on");
			} else {
				SdUtils.SetSpriteName(musicToggleButton.transform, "music-off");
			}
		}
	}
	
	public void SyncFullScreen()
	{
		if(fullscreenButton != null)
		{
			// Shows "minimize" while fullscreen and "maximize" otherwise.
			if(Utils.IsFullscreen())
			{
				SdUtils.SetSpriteName(fullscreenButton.transform, "minimize");
			}
			else
			{
				SdUtils.SetSpriteName(fullscreenButton.transform, "maximize");
			}
		}
	}

	public void DisableLanguages(){
		RealignButtons();
	}
	
	public void SetPosition(GameObject panel, Vector2 offset)
	{
		// Needs a UIAnchor on this same object and re-anchors it to the given panel with a pixel
		// offset.
		var anchor = GetComponent<UIAnchor>();
		anchor.container = panel;
		anchor.pixelOffset = offset;
	}
}
