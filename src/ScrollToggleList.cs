/*
 * Shows one screen object at a time from a list, stepped with prev and next buttons or a progress
 * bar, and keeps the bar's value in step. SetActive is the single switching path: it hides the old
 * screen, shows the new one and writes the bar value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Переключатель последовательного перебора
/// Когда контролируется скрол бар
/// Useful for scroll throw some screens like a book
/// </summary>
public class ScrollToggleList : MonoBehaviour
{
    public UIProgressBar progress;
    public UIButton prevButton;
    public UIButton nextButton;
    private int current;

    public Action onFinished;

    private List<GameObject> screens = new List<GameObject>();

    private bool enabledCallbacks = true;

    private void AddButton(GameObject item)
    {
        if (item != null)
        {
            screens.Add(item);
            NGUITools.SetActive(item, false);
        }
    }


    public void Add(List<GameObject> tutorials)
    {
        foreach (var t in tutorials)
        {
            AddButton(t);
        }

        progress.numberOfSteps = tutorials.Count;
        SetActive(current);

        EventDelegate.Set(prevButton.onClick, Prev);
        EventDelegate.Set(nextButton.onClick, Next);


    }

    private void Prev()
    {
        SetActive(current - 1);
    }

    private void Next()
    {
        SetActive(current + 1);
    }

    public void SetScroll(float value)
    {
        // Maps the bar value to the nearest screen; 0.6 with 5 steps gives round(2.4) = 2.
        var index = (int)Mathf.Round(value * (progress.numberOfSteps - 1));
        if (enabledCallbacks)
        {
            SetActive(index);
        }

    }

    /// <summary>
    /// Past the last screen, a set onFinished is called and nothing changes; otherwise it wraps to
    /// the first. A negative index leaves the shown screen unchanged.
    /// </summary>
    private void SetActive(int newcurrent)
    {
        var count = screens.Count;

        if (newcurrent < 0)
        {
            newcurrent = count - 1;
            return;
        }

        if (newcurrent >= count)
        {
            newcurrent = 0;

            if (onFinished != null)
            {
                onFinished();
                return;
            }
        }

        var currentScreen = screens[current];
        NGUITools.SetActive(currentScreen, false);

        current = newcurrent;

        var newScreen = screens[current];
        NGUITools.SetActive(newScreen, true);

        // The flag makes SetScroll ignore any call this write leads to. For example, screen 2 of 4
        // writes 0.667.
        enabledCallbacks = false;
        progress.value = count > 1 ? (float) current / (float) (count - 1) : 0f;
        enabledCallbacks = true;

    }
}
