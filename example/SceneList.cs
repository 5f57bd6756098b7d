// The scenes as the engine's build settings list them (in the order of the game's Scenes enum), with
// what their editor settings add to the objects that the engine makes from their component types.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SceneList
{
	public static void Register()
	{
		// The UI library's own references (anchors, scroll views) are found at run time, not filled.
		Player.FillFieldsOf = t => t.Assembly != typeof(UnityEngine.Object).Assembly && !t.Name.StartsWith("UI") && !t.Name.StartsWith("Tween");
		Player.Register<LevelConfig>(() => LevelConfig.LoadAll());
		Player.RegisterScene(Scenes.Loader.ToString(), typeof(LoaderSelector));
		Player.RegisterScene(Scenes.Main.ToString(), ComposeMain, typeof(MainMenuLogic), typeof(LogoScene));
		Player.RegisterScene(Scenes.Map.ToString());
		Player.RegisterScene(Scenes.Game.ToString(), typeof(GameLogic));
		Player.RegisterScene(Scenes.Editor.ToString());
		Player.RegisterScene(Scenes.PopupsTest.ToString());
	}

	static void ComposeMain(List<GameObject> roots)
	{
		MainMenuLogic menu = roots[0].GetComponent<MainMenuLogic>();
		menu.gameObject.AddComponent<ScreenManager>();
		menu.mainMenuButton.gameObject.AddComponent<LoginButtons>();
		Button(menu.mainMenuButton.playButton, menu.mainMenuButton.PlayGame);
		Button(menu.mainMenuButton.levelEditorButton, ScenesLogic.LoadEditorButton);
		Button(NewButton(menu.gameObject, "uidButton"), menu.ShowMyUIDPopup);
		ComposePopups(menu.prefabConfig);

		LogoScene logo = roots[1].GetComponent<LogoScene>();
		logo.gameObject.AddComponent<ScreenManager>();
		logo.loader = menu.loading;
	}

	/// <summary>Each popup prefab is a panel, and its buttons take taps.</summary>
	public static void ComposePopups(List<PrefabConfig> configs)
	{
		foreach (PrefabConfig config in configs)
		{
			foreach (IngamePopup popup in config.popups)
			{
				if (popup.GetComponent<UIPanel>() == null)
				{
					popup.gameObject.AddComponent<UIPanel>();
				}
				foreach (UIButton button in popup.GetComponentsInChildren<UIButton>(true))
				{
					if (button.GetComponent<Collider>() == null)
					{
						button.gameObject.AddComponent<BoxCollider>();
					}
				}
			}
		}
	}

	public static UIButton NewButton(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.AddComponent<UISprite>();
		return go.AddComponent<UIButton>();
	}

	public static void Button(UIButton button, EventDelegate.Callback onClick)
	{
		if (button.GetComponent<Collider>() == null)
		{
			button.gameObject.AddComponent<BoxCollider>();
		}
		EventDelegate.Add(button.onClick, onClick);
	}
}
