// The Samples scene: one object a sample script of src (the UI library's examples and the small helpers that no game
// scene carries), each with only what its editor settings would give it (no game logic).
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class SamplesScene
{
	public static void Register()
	{
		Player.RegisterScene("Samples", Compose, typeof(ExampleDragDropSurface), typeof(ExampleDragDropItem), typeof(LoadLevelOnClick),
			typeof(OpenURLOnClick), typeof(SetColorOnSelection), typeof(UISliderColors), typeof(Tutorial5), typeof(SpinWithMouse),
			typeof(PanWithMouse), typeof(WindowAutoYaw), typeof(LookAtTarget), typeof(FollowWorldTarget), typeof(RandomRotation),
			typeof(Rotation), typeof(ShaderQuality), typeof(DownloadTexture), typeof(TestDesign), typeof(MeshFromSprite));
	}

	static T Get<T>(List<GameObject> roots) where T : Component
	{
		return roots.Find(r => r.GetComponent<T>() != null).GetComponent<T>();
	}

	static void Compose(List<GameObject> roots)
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 0, -10);
		roots.Insert(0, cam);

		// An item four units left of its surface (72 pixels a unit): `drag ExampleDragDropItem 288 0` drops it there.
		ExampleDragDropSurface surface = Get<ExampleDragDropSurface>(roots);
		surface.transform.position = new Vector3(4, -3, 0);
		surface.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
		ExampleDragDropItem item = Get<ExampleDragDropItem>(roots);
		item.transform.position = new Vector3(0, -3, 0);
		item.gameObject.AddComponent<BoxCollider>();
		item.prefab.AddComponent<UISprite>().spriteName = "placed";

		LoadLevelOnClick load = Get<LoadLevelOnClick>(roots);
		load.levelName = Scenes.PopupsTest.ToString();
		load.gameObject.AddComponent<BoxCollider>();

		OpenURLOnClick link = Get<OpenURLOnClick>(roots);
		link.gameObject.AddComponent<UILabel>().text = "Read the [url=https://example.com/samples]samples' page[/url]";
		link.gameObject.AddComponent<BoxCollider>();

		SetColorOnSelection selection = Get<SetColorOnSelection>(roots);
		UIPopupList list = selection.gameObject.AddComponent<UIPopupList>();
		list.items = new List<string> { "Red", "Green", "Blue", "White" };
		EventDelegate.Add(list.onChange, selection.SetSpriteBySelection);
		selection.gameObject.AddComponent<BoxCollider>();

		UISliderColors colors = Get<UISliderColors>(roots);
		colors.sprite = SceneList.NewChild<UISprite>(Slider(colors.gameObject).gameObject, "sprite");

		Tutorial5 tutorial = Get<Tutorial5>(roots);
		EventDelegate.Add(Slider(tutorial.gameObject).onChange, tutorial.SetDurationToCurrentProgress);
		SceneList.NewChild<TweenScale>(tutorial.gameObject, "tween").style = UITweener.Style.PingPong;

		SpinWithMouse spin = Get<SpinWithMouse>(roots);
		spin.target = null;
		spin.gameObject.AddComponent<BoxCollider>();

		WindowAutoYaw window = Get<WindowAutoYaw>(roots);
		Object.Destroy(window.uiCamera.gameObject);
		window.uiCamera = cam.GetComponent<Camera>();
		window.transform.position = new Vector3(3, 0, 0);

		// The looker and the follower share one target, off to the right.
		LookAtTarget look = Get<LookAtTarget>(roots);
		look.target.parent = null;
		look.target.position = new Vector3(5, 0, 0);
		roots.Add(look.target.gameObject);
		FollowWorldTarget follow = Get<FollowWorldTarget>(roots);
		Object.Destroy(follow.target.gameObject);
		follow.target = look.target;

		RandomRotation random = Get<RandomRotation>(roots);
		random.from = new Vector3(0, 0, 10);
		random.to = new Vector3(0, 0, 20);

		Get<DownloadTexture>(roots).url = "file://" + Path.Combine(Application.dataPath, "logo", "logo.jpg");

		Get<MeshFromSprite>(roots).polygonCollider2D.points = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
	}

	/// <summary>A slider on the object, its foreground 200 pixels wide: a drag of 100 pixels moves it by a half.</summary>
	static UISlider Slider(GameObject go)
	{
		UISlider slider = go.AddComponent<UISlider>();
		slider.foregroundWidget = SceneList.NewChild<UISprite>(go, "foreground");
		slider.foregroundWidget.width = 200;
		go.AddComponent<BoxCollider>();
		return slider;
	}
}
