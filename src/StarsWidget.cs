/*
 * Shows a level's one-to-three star or medal ratings together with the current, target and best
 * scores, either statically or through a reward animation. SetLevelConfig must be called first: it
 * stores the level and score, works out the stars already earned from the saved best, and either
 * sets the final look or prepares the animation. StartAnimation then tweens the score label and
 * shows the stars one after another through a callback chain. When timeScore is set, scores are
 * taken from the level's TimeLimit and displayed as minutes:seconds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stars are indexed 1 to 3 throughout; gotMaxStars comes from the saved best score, and
/// newAnimatedStarsCount comes from the score being shown.
/// </summary>
[ExecuteInEditMode]
public class StarsWidget : MonoBehaviour
{
    private const float StarAnimTime = 0.4f;

    private const float PosTween = 20;
    private const float SizeTween = 50;

    public UILabel scoreLabel;

    public UILabel nextTargetLabel;

    public UILabel scoreBestLabel;

    public UISprite star1;
    public UISprite star2;
    public UISprite star3;

    public UILabel star1label;
    public UILabel star2label;
    public UILabel star3label;

    public bool medals;

    public bool timeScore;

    private LevelConfig currentLevel;

    private int gotMaxStars;
    private int currentScore;

    private List<GameObject> stars = new List<GameObject>();
    private List<Vector3> starPos = new List<Vector3>();
    private int newAnimatedStarsCount;

    /// <summary>
    /// A score of 0 means "use the saved best", so both star counts are then taken from the same
    /// score. With animation on, the label starts at 0 and stars earned earlier show the passive
    /// look. Only newStarsCount is kept for StartAnimation.
    /// </summary>
    public void SetLevelConfig(LevelConfig level, int newCurrentScore = 0, bool animation = false)
    {
        currentLevel = level;
        currentScore = newCurrentScore;
        int levelScores = ProgressLogic.GetLevelScores(currentLevel.Campaign, currentLevel.Index);

        if (currentScore == 0)
        {
            currentScore = levelScores;
        }
        int newStarsCount = ProgressLogic.GetStars(currentLevel, currentScore);
        gotMaxStars = ProgressLogic.GetStars(currentLevel, levelScores);

        SetCurrentTarget();
        SetBestScore(levelScores);
        SetStarsLabels(currentLevel, star1label, star2label, star3label, timeScore);
        if (animation)
        {
            SetCurrentScore(0);
            SetStarsPassive();
            SetStars(newStarsCount, gotMaxStars);
        }
        else
        {
            SetCurrentScore(currentScore);
            SetStarsActive();
        }
    }

    public static void SetStarsLabels(LevelConfig currentLevel, UILabel star1Label = null, UILabel star2Label = null,
        UILabel star3Label = null, bool timeScore = false)
    {
        if (star1Label != null)
        {
            star1Label.text = GetScoreTextByStars(currentLevel, 1,timeScore);
        }

        if (star2Label != null)
        {
            star2Label.text = GetScoreTextByStars(currentLevel, 2, timeScore);
        }

        if (star3Label != null)
        {
            star3Label.text = GetScoreTextByStars(currentLevel, 3, timeScore);
        }
    }

    /// <summary>
    /// In time mode, star 1 needs 0, so its label shows the full TimeLimit. For example, a
    /// TimeLimit of 120 with 45 needed for a star shows 120 - 45 = 75, which formats as "1:15".
    /// </summary>
    private static string GetScoreTextByStars(LevelConfig currentLevel, int stars, bool timeScore)
    {
        if (timeScore)
        {
            int neededScore = stars == 1 ? 0 : currentLevel.GetNeededScoreFor(stars);
            return GetScoreText(currentLevel, neededScore, true);
        }
        return currentLevel.GetNeededScoreFor(stars).ToString();
    }

    private static string GetScoreText(LevelConfig currentLevel, int score, bool timeScore)
    {
        score = GetScore(currentLevel, score, timeScore);
        // score / 60 is integer division, so the minutes are already whole before Mathf.Floor.
        return timeScore ? string.Format("{0:0}:{1:00}", Mathf.Floor(score/60), score % 60) : score.ToString();
    }

    private static int GetScore(LevelConfig currentLevel, int score, bool timeScore)
    {
        return timeScore ? currentLevel.TimeLimit - score : score;
    }

    private bool GotStar(int starNumber)
    {
        return gotMaxStars >= starNumber;
    }

    /// <summary>
    /// Medal sprites follow the star number: 1 is bronze, 2 is silver and 3 is gold, with bronze
    /// for any other number.
    /// </summary>
    private void SetStarActiveAfterAnimation(UISprite star, int starNumber)
    {
        if (medals)
        {
            string spriteName = "medal-bronze";
            switch (starNumber)
            {
                case 1: spriteName = "medal-bronze";
                    break;
                case 2: spriteName = "medal-silver";
                    break;
                case 3: spriteName = "medal-gold";
                    break;
            }
            SetSpriteColor(star, Color.white, spriteName);
        }
        else
        {
            
            SetSpriteColor(star, Color.white, "star");
        }

        
    }


    /// <summary>
    /// This is the look before the animation. Unearned items are black and earned items white, both
    /// at alpha 0.4, reused from StarAnimTime. A dedicated star__pressed or star__disabled sprite
    /// is used only when the atlas has both of them.
    /// </summary>
    private void SetStarsPassive()
    {
        UIAtlas atlas = star1.atlas;

        if (medals)
        {
            Color notEarned = new Color(0, 0, 0, StarAnimTime);
            Color earned = new Color(1, 1, 1, StarAnimTime);
            SetSpriteColor(star1, GotStar(1) ? earned : notEarned, "medal-bronze");
            SetSpriteColor(star2, GotStar(2) ? earned : notEarned, "medal-silver");
            SetSpriteColor(star3, GotStar(3) ? earned : notEarned, "medal-gold");
        }
        else
        {
            Color notEarned = new Color(0, 0, 0, StarAnimTime);
            Color earned = new Color(1, 1, 1, StarAnimTime);
            if (atlas.GetSprite("star__disabled") != null
                && atlas.GetSprite("star__pressed") != null)
            {
                SetSpriteColor(star1, Color.white, GotStar(1) ? "star__pressed" : "star__disabled");
                SetSpriteColor(star2, Color.white, GotStar(2) ? "star__pressed" : "star__disabled");
                SetSpriteColor(star3, Color.white, GotStar(3) ? "star__pressed" : "star__disabled");

            }
            else
            {
                SetSpriteColor(star1, GotStar(1) ? earned : notEarned, "star");
                SetSpriteColor(star2, GotStar(2) ? earned : notEarned, "star");
                SetSpriteColor(star3, GotStar(3) ? earned : notEarned, "star");
            }
        }
    }

    /// <summary>
    /// This is the final look. Earned items are fully white. The atlas needs only star__disabled
    /// for the sprite-swap path; otherwise unearned stars are tinted black at alpha 0.4.
    /// </summary>
    private void SetStarsActive()
    {
        if (star1 == null || star2 == null || star3 == null)
        {
            return;
        }

        Color notEarned = new Color(0, 0, 0, StarAnimTime);
        Color earned = Color.white;

        UIAtlas atlas = star1.atlas;
        if (medals)
        {
            SetSpriteColor(star1, GotStar(1) ? earned : notEarned, "medal-bronze");
            SetSpriteColor(star2, GotStar(2) ? earned : notEarned, "medal-silver");
            SetSpriteColor(star3, GotStar(3) ? earned : notEarned, "medal-gold");
        }
        else
        {
            if (atlas.GetSprite("star__disabled") != null)
            {
                SetSpriteColor(star1, Color.white, GotStar(1) ? "star" : "star__disabled");
                SetSpriteColor(star2, Color.white, GotStar(2) ? "star" : "star__disabled");
                SetSpriteColor(star3, Color.white, GotStar(3) ? "star" : "star__disabled");

            }
            else
            {
                
                SetSpriteColor(star1, GotStar(1) ? earned : notEarned, "star");
                SetSpriteColor(star2, GotStar(2) ? earned : notEarned, "star");
                SetSpriteColor(star3, GotStar(3) ? earned : notEarned, "star");
            }
        }
    }

    private static void SetSpriteColor(UISprite star, Color spriteColor, string spriteName)
    {
        star.spriteName = spriteName;
        star.color = spriteColor;
    }

    private void SetCurrentTarget()
    {
        if (nextTargetLabel != null)
        {
            nextTargetLabel.text = currentLevel.GetTargetText();
        }
    }

    /// <summary>
    /// The animated path tweens the label from 0 to the converted score over 1 second. It passes
    /// timeScore as the tween's seconds flag, which selects the time display.
    /// </summary>
    public void SetCurrentScore(int score, bool setAnimation = false)
    {
        if (scoreLabel != null)
        {
            if (setAnimation)
            {
                TweenLabelText tweenLeft = TweenLabelText.Begin(scoreLabel.gameObject, 1, GetScore(currentLevel, score, timeScore));
                tweenLeft.from = 0;
                tweenLeft.seconds = timeScore;
            }
            else
            {
                scoreLabel.text = GetScoreText(currentLevel ,score, timeScore);
            }
        }
    }

    public void SetBestScore(int levelScores)
    {
        if (scoreBestLabel != null)
        {
            // A saved score of 0 or less clears the best-score text.
            if (levelScores > 0)
            {
                scoreBestLabel.text = string.Format(Localization.Get("YourScoreBest"),
                    GetScoreText(currentLevel, levelScores, timeScore));
            }
            else
            {
                scoreBestLabel.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Builds random game results on a development level and runs the animated setup, so the widget
    /// can be tried outside a real level.
    /// </summary>
    public void StartTestAnimation()
    {
        Debug.Log("StartTestAnimation");
        The.gameLogic = GuiTestUtils.GenerateRandomGameLogic();
        The.level = GuiTestUtils.GetDevLevel();
        SetLevelConfig(The.level, (int)The.gameLogic.score, true);
    }

    /// <summary>
    /// Lists are filled only on the first call. Slot 0 holds a null or zero placeholder, so a star
    /// number can be used directly as an index.
    /// </summary>
    private void PrepareAnimation()
    {
        if (stars.Count == 0)
        {
            stars =
                new List<GameObject>(new GameObject[] {null,
                    star1.gameObject, star2.gameObject, star3.gameObject
                });
        }
        if (starPos.Count == 0)
        {
            starPos = new List<Vector3>(new[]
            {
                Vector3.zero,
                star1.transform.localPosition,
                star2.transform.localPosition,
                star3.transform.localPosition,
            });
        }
    }

    /// <summary>
    /// Needs SetLevelConfig first, because it reads currentLevel and currentScore.
    /// </summary>
    public void StartAnimation()
    {
        SetCurrentScore(currentScore, true);
        Debug.Log("Start animation");
        PrepareAnimation();
        StartStarsAnimation();
    }

    /// <summary>
    /// Only newStarCount is kept; maxStarCount is used for the log alone.
    /// </summary>
    public void SetStars(int newStarCount, int maxStarCount)
    {
        Debug.Log("New stars: " + newStarCount + " - old = " + maxStarCount);
        newAnimatedStarsCount = newStarCount;
    }

    internal void StartStarsAnimation()
    {
        if (newAnimatedStarsCount > 0)
        {
            AnimateStar(1);
        }
    }

    /// <summary>
    /// The check against index 0 skips the null placeholder slot.
    /// </summary>
    private void AnimateStarOnPlace(int currentStar)
    {
        Debug.Log("Got star:" + currentStar);
        if (currentStar > 0)
        {
            UISprite star = stars[currentStar].GetComponent<UISprite>();
            SetStarActiveAfterAnimation(star, currentStar);
            GuiSettings.SpawnStarParticles(star.gameObject);
            UIUtils.AnimateGhost(star.gameObject, 2.0f, 0.5f);
        }
    }

    /// <summary>
    /// Each star's ghost-back tween ends with a callback that settles that star and starts the next
    /// one while starNumb is below newAnimatedStarsCount. For example, with a count of 2, star 1
    /// animates, then star 2, and the chain stops.
    /// </summary>
    private void AnimateStar(int starNumb)
    {
        GameObject star = stars[starNumb];

        UIUtils.AnimateGhostBack(star, SizeTween, PosTween, StarAnimTime,
            () =>
            {
                AnimateStarOnPlace(starNumb);
                if (starNumb < newAnimatedStarsCount)
                {
                    AnimateStar(starNumb + 1);
                }
            });
    }
}
