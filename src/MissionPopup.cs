/*
 * Shows a level's target before play and closes itself after closeTimeout. ShowPopup sets onClose
 * to startGame, so the level starts when the popup closes. SetLevel stores the level, and Init
 * fills in the text, stars and main-monster picture.
 */
using System;
using UnityEngine;

public class MissionPopup : IngamePopup
{
    public UILabel text;
    public UILabel levelName;
    public UI2DSprite unitTexture;

    private LevelConfig currentLevel;
    public StarsWidget starsWidget;
    public int closeTimeout = 3000;

    public static void ShowPopup(LevelConfig level, Action startGame = null)
    {
        IngamePopup prefab = PrefabLibrary.GetPopup(typeof (MissionPopup));
        MissionPopup popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<MissionPopup>();
        popup.SetLevel(level);
        popup.onClose = startGame;
        popup.StartAnimation();
    }

    public void SetText(string targetText)
    {
        if (levelName != null)
            levelName.text = string.Format(Localization.Get("LevelName"), CampaignLevelIndex.GetLevelNumber(currentLevel.Campaign, currentLevel.Index));
        if (text != null)
            text.text = targetText;

        // Bot runs shorten the wait from 3000 to 800.
        if (GlobalSetup.bot) closeTimeout = 800;
        // The timer is scheduled inside SetText, so each call adds another close timer.
        UIUtils.SetTimeout(Close, closeTimeout);
    }

    public void SetLevel(LevelConfig level)
    {
        currentLevel = level;
        Init();
    }

    private void Init()
    {
        SetText(currentLevel.GetShortTargetText());

        // Without a stars widget, Init also skips the unit picture.
        if (starsWidget == null) return;
        starsWidget.SetLevelConfig(currentLevel, (int)The.gameLogic.score, false);

        if (unitTexture != null)
        {
            MonsterKind mainMonsterKindForLevel = Races.RaceMonster(currentLevel.GetRace());
            SetUnitTexture(unitTexture, mainMonsterKindForLevel);
        }
    }

    public void SetUnitTexture(UI2DSprite unitTexture, MonsterKind unitMonsterKind)
    {

        // The kind is passed by ref, so SetTexture may change it.
        VersusImages.SetTexture(unitTexture, ref unitMonsterKind, VersusImageKind.Small);
        TweenPosition twp = unitTexture.GetComponent<TweenPosition>();
        if (twp != null)
        {
            // Rewinding to 0 before PlayForward restarts the slide-in from its beginning each
            // time.
            twp.tweenFactor = 0;
            twp.PlayForward();
            twp.enabled = true;
        }
    }
}
