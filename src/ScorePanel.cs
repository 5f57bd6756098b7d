/*
 * Shows a level's score, its one-to-three-star rating and a progress bar. Sync handles point
 * scores and SyncTime handles time results. Both read the star thresholds from The.level, set the
 * score label, light or dim the stars, then place each star marker along the bar at its
 * threshold's share of the top value. Star changes animate only once per level, because the static
 * ProgressLogic.gotStar1..3 sets record which levels have already played each star. SetSpriteColor
 * is the one place that switches a star between its active and passive look.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScorePanel : MonoBehaviour {

    public UILabel score;

    public UISprite star1;
    public UISprite star2;
    public UISprite star3;

    /// <summary>
    /// Extra sprites per star that switch to additionalActiveSpriteName only when their star is
    /// awarded with animation for the first time; nothing here switches them back.
    /// </summary>
    public List<UISprite> additionalStar1;
    public List<UISprite> additionalStar2;
    public List<UISprite> additionalStar3;


    
    /// <summary>
    /// Three alternative bar widgets: Sync updates each one that is assigned, while SyncTime
    /// updates only the slider.
    /// </summary>
    public UISlider progressBarReal;
    public UISprite progressBar;
    public UISprite progressBarFilled;
    
    /// <summary>
    /// Pixels cut from the slider's foreground width to get the usable length MaxWidth.
    /// </summary>
    public int GlowWidth;
    /// <summary>
    /// Length in pixels that 0..1 progress maps onto; the slider branches overwrite it, so 450
    /// holds only when no slider is assigned.
    /// </summary>
    public int MaxWidth = 450;
    /// <summary>
    /// Offset added to every star x position and to the plain bar's width.
    /// </summary>
    public int StartWidth;
    
    public void Sync()
    {
        // The score is truncated to int before any threshold comparison, so 999.9 still falls
        // short of 1000.
        int currentScore = (int)The.gameLogic.score;
        int scoreStar1 = The.level.GetNeededScoreFor(1);
        int scoreStar2 = The.level.GetNeededScoreFor(2);
        int scoreStar3 = The.level.GetNeededScoreFor(3);
        
        SetScore(score, currentScore);
        
        SetStarsActive(The.level, currentScore, star1, star2, star3, "star-active", "star-passive", true, additionalStar1,additionalStar2,additionalStar3, "topStarActive", "star-passive");
        
        if (progressBarReal != null)
        {
            // Anchors are refreshed first so that the width read on the next line reflects the
            // current layout.
            progressBarReal.foregroundWidget.ResetAndUpdateAnchors();
            
            // This overwrites the MaxWidth field, so the plain bar below, if also assigned, uses
            // the slider's length too.
            MaxWidth = progressBarReal.foregroundWidget.width - GlowWidth;
            
            // Progress is relative to the three-star score: with thresholds 1000/2000/3000 and
            // score 1500, progress is 0.5 and the markers sit at 1/3, 2/3 and 1.
            float CurrentProgress = ((float)currentScore / scoreStar3);
            float Star1Progress = ((float)scoreStar1 / scoreStar3);
            float Star2Progress = ((float)scoreStar2 / scoreStar3);
            float Star3Progress = ((float)scoreStar3 / scoreStar3);
            
            TweenSliderValue.Begin(progressBarReal.gameObject, 0.3f, CurrentProgress).method = UITweener.Method.EaseOut;
            // Each marker goes to MaxWidth times its share plus StartWidth, keeping y and z: with
            // MaxWidth 450 and StartWidth 10, the first-star marker above lands at x = 160 and the
            // third at 460.
            star1.transform.localPosition = new Vector3(MaxWidth * Star1Progress + StartWidth, star1.transform.localPosition.y, star1.transform.localPosition.z);
            star2.transform.localPosition = new Vector3(MaxWidth * Star2Progress + StartWidth, star2.transform.localPosition.y, star2.transform.localPosition.z);
            star3.transform.localPosition = new Vector3(MaxWidth * Star3Progress + StartWidth, star3.transform.localPosition.y, star3.transform.localPosition.z);     
        }
        
        if (progressBar != null)
        {
            float CurrentProgress = ((float)currentScore / scoreStar3);
            float Star1Progress = ((float)scoreStar1 / scoreStar3);
            float Star2Progress = ((float)scoreStar2 / scoreStar3);
            float Star3Progress = ((float)scoreStar3 / scoreStar3);
            
            // Width is capped at full length so scores past the three-star mark can't overflow the
            // bar: 4500 of 3000 gives min(450, 675) + 10 = 460, and 1500 gives 235.
            int currentSize = (int)Mathf.Min(MaxWidth, MaxWidth * CurrentProgress) + StartWidth;
            
            TweenWidth.Begin(progressBar, 0.3f, currentSize).method = UITweener.Method.EaseOut;
            star1.transform.localPosition = new Vector3(MaxWidth * Star1Progress + StartWidth, star1.transform.localPosition.y, star1.transform.localPosition.z);
            star2.transform.localPosition = new Vector3(MaxWidth * Star2Progress + StartWidth, star2.transform.localPosition.y, star2.transform.localPosition.z);
            star3.transform.localPosition = new Vector3(MaxWidth * Star3Progress + StartWidth, star3.transform.localPosition.y, star3.transform.localPosition.z);    
        }
        
        if (progressBarFilled != null)
        {
            float CurrentProgress = ((float)currentScore / scoreStar3);
            // Mathf.Lerp clamps t to 0..1, so fillAmount is the progress limited to that range,
            // and 1.5 fills completely.
            progressBarFilled.fillAmount = Mathf.Lerp(0.0f, 1.0f, CurrentProgress);
        }    
        
    }

    public static void SetScore(UILabel score, int currentScore, string format = null)
    {
        // Animates the label's number up to currentScore over half a second, handing the format to
        // the tween.
        TweenLabelText tween = TweenLabelText.Begin(score.gameObject, 0.5f, currentScore);
        tween.format = format;
    }
    
    public static void SetTimeScore(UILabel score, float time, string format = null)
    {
        score.text = ConvertTime(time);
    }

    public static void SetStarsActive(LevelConfig currentLevel, int levelScores, UISprite star1, UISprite star2, UISprite star3, string activeSpriteName = "star-active", 
                                        string passivSpriteName = "star-passive", bool animation = true, List<UISprite> additionalStar1 = null,
                                        List<UISprite> additionalStar2 = null, List<UISprite> additionalStar3 = null,
                                        string additionalActiveSpriteName = "topStarActive",
                                        string additionalPassivSpriteName = "star-passive")
    {
        // Sprite swapping is chosen only if both names are set and both sprites exist in star1's
        // atlas; only star1's atlas is checked, yet the choice applies to all three stars, which
        // are otherwise just tinted.
        bool useSprites = false;
        Color active = new Color(1, 1, 1, 1);
        Color notActive = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        if (!string.IsNullOrEmpty(activeSpriteName) && !string.IsNullOrEmpty(passivSpriteName) && star1.atlas != null &&
            star1.atlas.GetSprite(activeSpriteName) != null && star1.atlas.GetSprite(passivSpriteName) != null)
        {
            useSprites = true;
        }

        // Thresholds are nested, so a star counts only when every lower star is reached: with
        // thresholds 1000/2000/3000, score 2500 activates stars 1 and 2 and dims star 3.
        if (levelScores >= currentLevel.GetNeededScoreFor(1))
        {
            if (animation == true)
            {
                // With animation, the star is switched on, ghost-animated and announced only the
                // first time for this level; once the level is in gotStar1, later calls change
                // nothing and leave the sprite as it is.
                if (!ProgressLogic.gotStar1.Contains(currentLevel))
                {
                    SetSpriteColor(star1, active, activeSpriteName, useSprites);
                    if (additionalStar1 != null)
                    {
                        foreach (UISprite item in additionalStar1)
                        {
                            item.spriteName = additionalActiveSpriteName;
                        }
                    }
                    UIUtils.AnimateGhost(star1.gameObject, 2, 0.5f);
                    if (GlobalSetup.SpawnBigTextOnStar())
                    {
                        GuiBase.SpawnBigText(Localization.Get("FirstStar"));
                    }

                    // Recording the level here keeps repeated Sync calls from replaying the
                    // animation and the big text.
                    ProgressLogic.gotStar1.Add(currentLevel);
                }
            }
            else {
                // Without animation, the star is set active on every call, and the extra star
                // sprites are left untouched.
                SetSpriteColor(star1, active, activeSpriteName, useSprites);
            }

            if (levelScores >= currentLevel.GetNeededScoreFor(2))
            {
                if (animation == true)
                {
                    if (!ProgressLogic.gotStar2.Contains(currentLevel))
                    {
                        SetSpriteColor(star2, active, activeSpriteName, useSprites);
                        if (additionalStar2 != null)
                        {
                            foreach (UISprite item in additionalStar2)
                            {
                                item.spriteName = additionalActiveSpriteName;
                            }
                        }
                        UIUtils.AnimateGhost(star2.gameObject, 2, 0.5f);
                        if (GlobalSetup.SpawnBigTextOnStar())
                        {
                            GuiBase.SpawnBigText(Localization.Get("SecondStar"));
                        }

                        ProgressLogic.gotStar2.Add(currentLevel);
                    }
                }
                else
                {
                    SetSpriteColor(star2, active, activeSpriteName, useSprites);
                }

                if (levelScores >= currentLevel.GetNeededScoreFor(3))
                {
                    if (animation == true)
                    {
                        if (!ProgressLogic.gotStar3.Contains(currentLevel))
                        {
                            SetSpriteColor(star3, active, activeSpriteName, useSprites);
                            if (additionalStar3 != null)
                            {
                                foreach (UISprite item in additionalStar3)
                                {
                                    item.spriteName = additionalActiveSpriteName;
                                }
                            }
                            UIUtils.AnimateGhost(star3.gameObject, 2, 0.5f);
                            if (GlobalSetup.SpawnBigTextOnStar())
                            {
                                GuiBase.SpawnBigText(Localization.Get("ThirdStar"));
                            }

                            ProgressLogic.gotStar3.Add(currentLevel);
                        }
                    }
                    else
                    {
                        SetSpriteColor(star3, active, activeSpriteName, useSprites);
                    }
                }
                else
                {
                    // A star below its threshold is reset to passive on every call, whatever the
                    // animation flag.
                    SetSpriteColor(star3, notActive, passivSpriteName, useSprites);
                }
            }
            else
            {
                SetSpriteColor(star2, notActive, passivSpriteName, useSprites);
                SetSpriteColor(star3, notActive, passivSpriteName, useSprites);
            }
        }
        else
        {
            SetSpriteColor(star1, notActive, passivSpriteName, useSprites);
            SetSpriteColor(star2, notActive, passivSpriteName, useSprites);
            SetSpriteColor(star3, notActive, passivSpriteName, useSprites);
        }
    }
    public static void SetStarsActiveReverse(LevelConfig currentLevel, float time, UISprite star1, UISprite star2, UISprite star3)
    {
        Color active = new Color(1, 1, 1, 1);
        Color notActive = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        
        // Stars are lost from the top down: a time below the third threshold costs star 3, a time
        // also below the second costs star 2, and so on. With thresholds 10/20/30 and time 25,
        // star 3 goes passive while stars 1 and 2 stay active.
        if (time < currentLevel.GetNeededScoreFor(3))
        {

            // Here the gotStar sets record stars that were lost: each loss is animated and drawn
            // once per level, and later calls leave that star alone.
            if (!ProgressLogic.gotStar3.Contains(currentLevel))
            {
                UIUtils.AnimateGhost(star3.gameObject, 2, 0.5f);
                // Sprite swapping is always used here, with fixed names and without the atlas
                // check done in SetStarsActive.
                SetSpriteColor(star3, notActive, "star-passive", true);
                ProgressLogic.gotStar3.Add(currentLevel);
            }
            if (time < currentLevel.GetNeededScoreFor(2))
            {
                if (!ProgressLogic.gotStar2.Contains(currentLevel))
                {
                    UIUtils.AnimateGhost(star2.gameObject, 2, 0.5f);
                    SetSpriteColor(star2, notActive, "star-passive", true);
                    ProgressLogic.gotStar2.Add(currentLevel);
                }
                if (time < currentLevel.GetNeededScoreFor(1))
                {
                    if (!ProgressLogic.gotStar1.Contains(currentLevel))
                    {
                        UIUtils.AnimateGhost(star1.gameObject, 2, 0.5f);
                        SetSpriteColor(star1, notActive, "star-passive", true);
                        ProgressLogic.gotStar1.Add(currentLevel);
                    }
                }
                else
                {
                    SetSpriteColor(star1, active, "star-active", true);
                }
            }
            else
            {
                SetSpriteColor(star2, active, "star-active", true);
                SetSpriteColor(star1, active, "star-active", true);
            }
        }
        else
        {
            SetSpriteColor(star1, active, "star-active", true);
            SetSpriteColor(star2, active, "star-active", true);
            SetSpriteColor(star3, active, "star-active", true);
        }
    }

    private static void SetSpriteColor(UISprite star, Color spriteColor, string spriteName, bool useSprites)
    {
        if (useSprites)
        {
            star.spriteName = spriteName;
            Vector3 previousScale = star.transform.localScale;

            // MakePixelPerfect resizes the widget to the new sprite's native size and also adjusts
            // the transform scale, so the scale saved before it is restored, leaving only the size
            // changed.
            star.MakePixelPerfect();

            star.transform.localScale = previousScale;
        }
        else
        {
            // In tint mode only the color changes, and the sprite name stays whatever it was.
            star.color = spriteColor;
        }
    }

    /// <summary>
    /// Minutes are floored and seconds are the floored remainder with two digits. For example,
    /// 125.4 gives "2:05" and 119.7 gives "1:59".
    /// </summary>
    static string ConvertTime(float time)
    {
        string minutes = Mathf.Floor(time / 60).ToString("0");
        string seconds = Mathf.Floor(time % 60).ToString("00");

        return string.Format("{0}:{1}", minutes, seconds);
    }
    public void SyncTime(float time)
    {
        int scoreStar1 = The.level.GetNeededScoreFor(1);
        float scoreStar2 = The.level.GetNeededScoreFor(2);
        float scoreStar3 = The.level.GetNeededScoreFor(3);
        float timeLimit = The.level.TimeLimit;

        SetTimeScore(score, time);

        SetStarsActiveReverse(The.level, time, star1, star2, star3);

        // Only the slider is updated for time results; the plain and filled bars are not touched.
        if (progressBarReal != null)
        {
            progressBarReal.foregroundWidget.ResetAndUpdateAnchors();

            MaxWidth = progressBarReal.foregroundWidget.width - GlowWidth;


            // Progress and markers are measured against the level's time limit rather than the
            // three-star value: with a 60 s limit, time 45 fills the slider to 0.75, and a 30 s
            // threshold puts its marker at MaxWidth times 0.5 plus StartWidth.
            float CurrentProgress = (time / timeLimit);
            float Star1Progress = (scoreStar1 / timeLimit);
            float Star2Progress = (scoreStar2 / timeLimit);
            float Star3Progress = (scoreStar3 / timeLimit);

            TweenSliderValue.Begin(progressBarReal.gameObject, 0.3f, CurrentProgress).method = UITweener.Method.EaseOut;
            star1.transform.localPosition = new Vector3(MaxWidth * Star1Progress + StartWidth, star1.transform.localPosition.y, star1.transform.localPosition.z);
            star2.transform.localPosition = new Vector3(MaxWidth * Star2Progress + StartWidth, star2.transform.localPosition.y, star2.transform.localPosition.z);
            star3.transform.localPosition = new Vector3(MaxWidth * Star3Progress + StartWidth, star3.transform.localPosition.y, star3.transform.localPosition.z);
        }

    }
}
