/*
 * Builds one NGUI toggle per object from a prefab, lays them in a row between prev and next
 * buttons, and selects one at a time. Each toggle gets a UIToggledObjects that activates its
 * object, so setting a toggle's value to true shows that object. Prev and Next wrap around the
 * ends.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Переключатель для последовательного активирования объектов
/// useful for sequence of activate objects
/// </summary>
public class ToggleList : MonoBehaviour
{
    public UIToggle togglePrefab;
    public UIButton prevButton;
    public UIButton nextButton;
    private int current;

    private List<GameObject> toggles = new List<GameObject>();

    void Awake()
    {
        // Hiding the prefab leaves only its clones visible.
        NGUITools.SetActive(togglePrefab.gameObject, false);
    }

    private void AddButton(GameObject item)
    {
        if(item != null)
        {
            GameObject tog = NGUITools.AddChild(gameObject, togglePrefab.gameObject);
            NGUITools.SetActive(tog, true);
            var uiObjects = tog.AddComponent<UIToggledObjects>();
            uiObjects.activate = new List<GameObject>();
            uiObjects.activate.Add(item);
            uiObjects.deactivate = new List<GameObject>();
            toggles.Add(tog);
        }
    }

    private void UpdatePositions()
    {
        var count = toggles.Count;
        var size = 38.0f;
        var center = count / 2.0f;
        var buttonsOffset = 50.0f;

        // Toggles are 38 apart, with each button one slot plus 50 beyond the ends. For 4 toggles
        // they sit at -76, -38, 0 and 38, with prev at -164 and next at 126.
        prevButton.transform.localPosition = new Vector3(-1.0f *size - center * size - buttonsOffset, 0.0f, 0.0f);

        var i = 0;
        foreach (var t in toggles)
        {
            t.transform.localPosition = new Vector3(i * size - center * size , 0.0f, 0.0f);
            i++;
        }

        nextButton.transform.localPosition = new Vector3(i * size - center * size + buttonsOffset, 0.0f, 0.0f);
    }


    public void Add(List<GameObject> tutorials)
    {
        foreach (var t in tutorials)
        {
            AddButton(t);
        }

        // current starts at 0, so the first added object is selected.
        SetActive(current);

        EventDelegate.Set(prevButton.onClick, Prev);
        EventDelegate.Set(nextButton.onClick, Next);

        UpdatePositions();

    }

    private void Prev()
    {
        current--;
        if(current < 0)
        {
            current = toggles.Count - 1 ;
        }
        SetActive(current);
    }

    private void Next()
    {
        current++;
        if (current >= toggles.Count)
        {
            current = 0;
        }
        SetActive(current);
    }

    private  void SetActive(int i)
    {
        // Out-of-range indices are ignored, which covers an empty list.
        if(i < toggles.Count && i >= 0) {
            var tog = toggles[i];
            var uiTog = tog.GetComponent<UIToggle>();
            uiTog.value = true;
        }
    }
}
