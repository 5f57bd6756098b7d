/*
 * An immediate-mode level editor in Unity's GUI layer, redrawn by calling DrawEditor each GUI
 * pass. DrawEditor draws a header with the level name, scale buttons and a mode selection grid. It
 * then hands off to EditOptions for the Options mode and to EditCells for every other mode. The
 * cell grid paints through PaintCell, shifts its window through the Shift methods, and edits
 * teleports and tutorial flags per cell. All state lives in static fields shared across frames:
 * the mode, the brush, the scroll position and a texture cache keyed by strings. OnLevelChanged
 * must set the static level before drawing, because the column helpers read it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class EditorGui
{
    /// <summary>
    /// Mode shown in the header grid and used by EditCells to pick the per-cell interaction. It
    /// starts in Palette mode.
    /// </summary>
    private static LevelEditorMode currentMode = LevelEditorMode.Palette;
    /// <summary>
    /// Index into level.tutorial chosen in the tutorial header. It is not clamped when steps are
    /// removed, so TutorialEditor bounds-checks it before use.
    /// </summary>
    private static int tutorialStep;

    /// <summary>
    /// One scroll position shared by the options scroll view and the cell grid scroll view, so
    /// switching modes keeps the same offset.
    /// </summary>
    private static Vector2 scrollPosition = new Vector2(0, 0);
    private static bool devMode;

    /// <summary>
    /// Cache of rendered prefab textures keyed by descriptive strings. Only non-null prefabs are
    /// ever stored; ReloadTextures empties it.
    /// </summary>
    private static Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Localized labels for the mode selection grid, in the order given by GetAllowedEditorModes.
    /// </summary>
    private static string[] menuNames;
    private static string[] tutorialNames;
    private static string[] winConditionTexts;

    /// <summary>
    /// Paired maps between selection-grid indices and enum values, built together in UpdateTexts so
    /// that each index and its value point at each other.
    /// </summary>
    private static DictionaryFixed<int, WinCondition> enumToWin;
    private static DictionaryFixed<WinCondition, int> winToEnum;
    private static DictionaryFixed<int, LevelEditorMode> enumToMode;
    private static DictionaryFixed<LevelEditorMode, int> modeToEnum;

    //--------

    private static BrushKind currentBrush;
    private static ColorKind currentBrushColor;
    /// <summary>
    /// Palette cell chosen in the selection grid.
    /// </summary>
    private static int selectedBrush;
    /// <summary>
    /// Palette contents, built by FillBrushes and rebuilt after ReloadTextures sets it back to
    /// null.
    /// </summary>
    private static GUIContent[] brushes;
    /// <summary>
    /// brushKinds, brushCandies and brushColors are parallel to brushes: entry i of each describes
    /// palette cell i.
    /// </summary>
    private static List<BrushKind> brushKinds;
    private static List<ItemKind> brushCandies;
    private static List<ColorKind> brushColors;
    private static ItemKind currentBrushCandy;
    /// <summary>
    /// Zoom factor for the cell grid, multiplied or divided by 1.1 per button press. The base cell
    /// size is 70 pixels, scaled by this factor.
    /// </summary>
    private static float cellScale = 1;

    /// <summary>
    /// Per item kind caches for the colour picker: the textures, the colour-to-index and
    /// index-to-colour maps, and the texture array fed to SelectionGrid. They are filled together
    /// the first time a kind is shown.
    /// </summary>
    private static Dictionary<ItemKind, List<Texture>> countKindsColor = new Dictionary<ItemKind, List<Texture>>();
    private static Dictionary<ItemKind, Dictionary<ColorKind, int>> kindToIntColor = new Dictionary<ItemKind, Dictionary<ColorKind, int>>();
    private static Dictionary<ItemKind, Dictionary<int, ColorKind>> intToKindColor = new Dictionary<ItemKind, Dictionary<int, ColorKind>>();
    private static Dictionary<ItemKind, Texture[]> countKindsColorArray = new Dictionary<ItemKind, Texture[]>();

    /// <summary>
    /// Item-kind picker caches, built once on the first EditItemKind call from
    /// GetAllowedItemKindsForTarget.
    /// </summary>
    private static List<Texture> countKinds;
    private static Dictionary<ItemKind, int> kindToInt;
    private static Dictionary<int, ItemKind> intToKind;
    private static Texture[] countKindsArray;
    /// <summary>
    /// Level read by GetNumberOfColumnsForRow and MaxNumberOfColumns. It is set by OnLevelChanged,
    /// separately from the level argument that DrawEditor receives.
    /// </summary>
    internal static LevelConfig level;

    //--------

    static EditorGui()
    {
        // Builds the localized menus once, when the type is first used. The mode list therefore
        // reflects ServerLevels.admin at that moment.
        UpdateTexts();
    }

    /// <summary>
    /// Builds the localized captions and index maps for the mode grid and the win condition grid.
    /// Each enum value gets the next grid index: with a non-admin user Palette maps to 0, Shift to
    /// 1, Teleport to 2 and Options to 3. The localization key is a prefix plus the enum name, such
    /// as "EditorPalette" or "Win" followed by the condition name.
    /// </summary>
    private static void UpdateTexts()
    {
        var menu = new List<string>();
        enumToMode = new DictionaryFixed<int, LevelEditorMode>();
        modeToEnum = new DictionaryFixed<LevelEditorMode, int>();
        int i = 0;
        foreach (var mode in GetAllowedEditorModes())
        {
            var key = string.Format("Editor{0}", mode);
            menu.Add(Localization.Get(key));
            enumToMode[i] = mode;
            modeToEnum[mode] = i;
            i++;
        }

        menuNames = menu.ToArray();

        var winConditions = new List<string>();
        enumToWin = new DictionaryFixed<int, WinCondition>();
        winToEnum = new DictionaryFixed<WinCondition, int>();
        int j = 0;
        // Every WinCondition value is listed, in declaration order, so the grid index equals its
        // position returned by Enum.GetValues.
        foreach (WinCondition winCondition in Enum.GetValues(typeof(WinCondition)))
        {
            var key = string.Format("Win{0}", winCondition);
            winConditions.Add(Localization.Get(key));
            enumToWin[j] = winCondition;
            winToEnum[winCondition] = j;
            j++;
        }

        winConditionTexts = winConditions.ToArray();
    }

    /// <summary>
    /// Adds one palette entry and keeps the four parallel lists in step. The texture is looked up
    /// through the cache under the key "brush x candy x color", so entries that differ in any of
    /// the three get separate textures. With removeNull set, a missing texture drops the entry
    /// entirely; otherwise the entry falls back to a localized text caption.
    /// </summary>
    static void AddBrush(List<GUIContent> brushList, Func<GameObject, Texture2D> getTexture2D, GamePrefabs prefabs, GameObject prefab, BrushKind brush, ItemKind candy = ItemKind.None, ColorKind color = ColorKind.Random, bool removeNull = false)
    {
        var texture = GetTexture(() => prefab, String.Format("{0}x{1}x{2}", brush, candy, color), prefabs, getTexture2D);
        if (texture == null && removeNull)
        {
            return;
        }
        // The caption is the candy name for candy brushes. For Jelly brushes the candy value is
        // reinterpreted as a CellKind; other brushes use the brush name.
        var caption = brush == BrushKind.Candy ? candy.ToString() : (brush == BrushKind.Jelly ? ((CellKind)candy).ToString() : brush.ToString());
        var content = texture == null ? new GUIContent(Localization.Get(caption)) : new GUIContent(texture);
        brushList.Add(content);
        brushKinds.Add(brush);
        brushColors.Add(color);
        brushCandies.Add(candy);
    }

    /// <summary>
    /// Variant taking a ready texture instead of a prefab. It keeps the same parallel-list rule,
    /// and its caption is always the brush name.
    /// </summary>
    static void AddBrush(List<GUIContent> brushList, Texture2D texture, BrushKind brush, ItemKind candy = ItemKind.None, ColorKind color = ColorKind.Random, bool removeNull = false)
    {
        if (texture == null && removeNull)
        {
            return;
        }
        var content = texture == null ? new GUIContent(Localization.Get(brush.ToString())) : new GUIContent(texture);
        brushList.Add(content);
        brushKinds.Add(brush);
        brushColors.Add(color);
        brushCandies.Add(candy);
    }

    /// <summary>
    /// Entry point for each GUI pass. The layout header is drawn first, then the mode-specific body
    /// in absolute coordinates. addY collects the header height so that EditCells can start its
    /// scroll view below it.
    /// </summary>
    public static void DrawEditor(LevelConfig level,
        Vector2 rectSize,
        System.Func<UnityEngine.GameObject, Texture2D> getTexture2D,
        GamePrefabs prefabs,
        Action save,
        int addHeight,
        GUISkin skin)
    {
        // 50 pixels cover the level name, the scale row and the mode row, added to the caller's
        // extra height.
        var addY = addHeight + 50;

        GUILayout.BeginVertical();

        GUILayout.Label(level.FullName);

        GUILayout.BeginHorizontal();
        DrawMainButtons(level, save);
        // Each press scales by 1.1: from 1 to 1.1, then 1.21, which gives cells of 77 and then 85
        // pixels after rounding.
        if (GUILayout.Button(Localization.Get("Scale+")))
        {
            cellScale *= 1.1f;
        }
        if (GUILayout.Button(Localization.Get("Scale-")))
        {
            cellScale /= 1.1f;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        int mode;
        // The current mode is turned into a grid index, and the possibly changed index is mapped
        // back into currentMode in the same frame.
        modeToEnum.TryGetValue(currentMode, out mode);
        var newMode = GUILayout.SelectionGrid(mode, menuNames, menuNames.Length);
        enumToMode.TryGetValue(newMode, out currentMode);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        if (currentMode == LevelEditorMode.Tutorial)
        {
            // The tutorial header adds one more row, so the grid's scroll view moves down by 30
            // pixels.
            addY += 30;
            DrawTutorialHeader(level);
        }

        addY += DrawCustomHeader(save);
        GUILayout.EndVertical();

        switch (currentMode)
        {
            case LevelEditorMode.Options:
                EditOptions(level, save, getTexture2D, prefabs);
                break;
            default:
                // The supplied skin is applied only for the grid modes; the options form keeps
                // whatever skin is active.
                GUI.skin = skin;
                EditCells(level, rectSize, getTexture2D, prefabs, save, addY);
                break;
        }
    }

    /// <summary>
    /// Draws the tutorial step controls. A null tutorial list is replaced with an empty one so that
    /// later indexing works. "+" appends a step whose rows and cells match the current section's
    /// row count and the level's column count, and "-" removes the last step.
    /// </summary>
    private static void DrawTutorialHeader(LevelConfig level)
    {
        if (level.tutorial == null)
        {
            level.tutorial = new List<TutorialStep>();
        }

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("+"))
        {
            var step = new TutorialStep()
            {
                rows = new List<TutorialRow>()
            };

            // Each new step is sized to the section at the moment of the click. Steps created
            // before a resize keep their old shape, which TutorialEditor tolerates.
            for (int row = 0; row < currentSection.numberOfRows; row++)
            {
                int columnCount = GetNumberOfColumnsForRow(row);
                var tutorialRow = new TutorialRow()
                {
                    cells = new List<TutorialCell>(columnCount)
                };

                for (int column = 0; column < columnCount; column++)
                {
                    tutorialRow.cells.Add(new TutorialCell());
                }

                step.rows.Add(tutorialRow);
            }
            level.tutorial.Add(step);
        }
        if (GUILayout.Button("-"))
        {
            if (level.tutorial.Count > 0)
                level.tutorial.RemoveAt(level.tutorial.Count - 1);
        }

        // Labels are rebuilt only when the step count changes. They are 1-based, so three steps
        // show "1", "2", "3".
        if (tutorialNames == null || tutorialNames.Length != level.tutorial.Count)
        {
            tutorialNames = new string[level.tutorial.Count];
            for (int i = 0; i < level.tutorial.Count; i++)
            {
                tutorialNames[i] = string.Format("{0}", i + 1);
            }
        }
        tutorialStep = GUILayout.SelectionGrid(tutorialStep, tutorialNames, tutorialNames.Length);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Draws the level options form inside a scroll view. Each field writes straight into the level
    /// and calls save when its text or value changes.
    /// </summary>
    private static void EditOptions(LevelConfig level, Action save, Func<GameObject, Texture2D> getTexture2D, GamePrefabs prefabs)
    {
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);
        GUILayout.BeginVertical();

        // The check delegates cap the text length: 40 characters for the author, 50 for the email
        // and 200 for the description.
        StringField("LevelAuthor", ref level.author, save, x =>
        {
            x = x.LimitLength(40);
            return x;
        });

        StringField("LevelAuthorEmail", ref level.authorEmail, save, x =>
        {
            x = x.LimitLength(50);
            return x;
        });

        StringField("LevelDescription", ref level.description, save, x =>
        {
            x = x.LimitLength(200);
            return x;
        });

        IntField("EditorMoveLimit", ref level.MoveLimit, save, null, true);
        IntField("EditorTimeLimit", ref level.TimeLimit, save, null, true);

        EditOptionCustom(level, save);

        // The colour count passes through LimitNumberOfColors, so typing 9 stores 6 and typing 2
        // stores 4.
        IntField("EditorNumberOfColors", ref level.numberOfColours, save, LimitNumberOfColors, true);
        IntField("EditorTargetScore", ref level.TargetScore, save, null, true);
        IntField("EditorTargetScore2", ref level.TargetScore2, save, null, true);
        IntField("EditorTargetScore3", ref level.TargetScore3, save, null, true);

        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Get("EditorWinCondition"));
        int value;
        // The win condition is shown through its grid index, three choices per row. Save runs only
        // when the selection maps to a different condition.
        winToEnum.TryGetValue(level.WinCondition, out value);
        var newValue = GUILayout.SelectionGrid(value, winConditionTexts, 3);
        WinCondition winCondition;
        enumToWin.TryGetValue(newValue, out winCondition);

        if (winCondition != level.WinCondition)
        {
            level.WinCondition = winCondition;
            save();
        }
        GUILayout.EndHorizontal();

        EditOptionsPostCustom(level, save, getTexture2D, prefabs);

        GUILayout.EndVertical();
        GUILayout.EndScrollView();
    }

    /// <summary>
    /// Edits a list of item counts: "+" appends a default ItemCount, and each entry shows a "-"
    /// button, a count field and pickers for kind and colour.
    /// </summary>
    private static void EditItemCount(string caption, List<ItemCount> items, Action save, Func<GameObject, Texture2D> getTexture2D, GamePrefabs prefabs)
    {
        GUILayout.Label(Localization.Get(caption));
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("+"))
        {
            items.Add(new ItemCount());
            save();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        foreach (var count in items)
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("-"))
            {
                items.Remove(count);
                save();
                // The loop stops right after a removal, because going on with a foreach over a
                // list just changed would throw on the next step of the enumerator.
                break;
            }
            IntField("Count", ref count.Count, save, null, true);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            // The pickers write kind and colour through ref, so the colour picker uses the kind
            // chosen in this same frame.
            EditItemKind(getTexture2D, prefabs, ref count.ItemKind);
            EditItemColor(getTexture2D, prefabs, count.ItemKind, ref count.Color);
        }
    }

    /// <summary>
    /// Same pattern as EditItemCount, but for generator entries, which also carry an interval.
    /// </summary>
    private static void EditItemGenerator(string caption, List<ItemGeneratorConfig> items, Action save, Func<GameObject, Texture2D> getTexture2D, GamePrefabs prefabs)
    {
        GUILayout.Label(Localization.Get(caption));
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("+"))
        {
            items.Add(new ItemGeneratorConfig());
            save();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        foreach (var count in items)
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("-"))
            {
                items.Remove(count);
                save();
                // Leaving the loop after removal keeps the enumerator from running on over a
                // changed list.
                break;
            }
            IntField("Count", ref count.Count, save, null, true);
            IntField("Interval", ref count.Interval, save, null, true);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            EditItemKind(getTexture2D, prefabs, ref count.ItemKind);
            EditItemColor(getTexture2D, prefabs, count.ItemKind, ref count.ColorKind);
        }
    }

    /// <summary>
    /// Colour picker for item kinds that have colour; other kinds draw nothing. The first call for
    /// a kind renders one texture per ColorKind value and caches textures, index maps and the
    /// array. Later calls reuse the cache, so the prefabs are looked up only once per kind.
    /// </summary>
    private static void EditItemColor(Func<GameObject, Texture2D> getTexture2D, GamePrefabs prefabs, ItemKind kind, ref ColorKind color)
    {
        if (CandyHelper.HasColor(kind))
        {
            List<Texture> textures;
            Dictionary<ColorKind, int> toInt;
            Dictionary<int, ColorKind> toKind;
            // This local shares its name with the static item-kind array; the static colour cache
            // is written through the class name below.
            Texture[] countKindsArray;
            if (countKindsColor.TryGetValue(kind, out textures))
            {
                toInt = kindToIntColor[kind];
                toKind = intToKindColor[kind];
                countKindsArray = countKindsColorArray[kind];
            }
            else
            {
                textures = new List<Texture>();
                countKindsColor[kind] = textures;
                toInt = new Dictionary<ColorKind, int>();
                kindToIntColor[kind] = toInt;
                toKind = new Dictionary<int, ColorKind>();
                intToKindColor[kind] = toKind;

                int i = 0;
                foreach (ColorKind colorKind in Enum.GetValues(typeof(ColorKind)))
                {
                    // Copies are captured so that each lambda renders the prefab for its own kind
                    // and colour.
                    var cachedKind = kind;
                    var cachedColor = colorKind;
                    textures.Add(GetTexture(() => prefabs.GetPrefab(cachedKind, cachedColor, false),
                        String.Format("EditItemColor{0}x{1}", kind, colorKind),
                        prefabs,
                        getTexture2D));
                    toInt[colorKind] = i;
                    toKind[i] = colorKind;
                    i++;
                }

                countKindsArray = textures.ToArray();
                EditorGui.countKindsColorArray[kind] = countKindsArray;
            }

            GUILayout.BeginHorizontal();
            int value = 0;
            // A colour missing from the map leaves value at 0, so the first colour appears
            // selected. The chosen index always maps back, because the two maps were filled from
            // the same loop.
            toInt.TryGetValue(color, out value);
            var newValue = GUILayout.SelectionGrid(value, countKindsArray, 5);
            toKind.TryGetValue(newValue, out color);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }
    }

    /// <summary>
    /// Picker for the item kinds allowed as targets, five per row. Textures and maps are built
    /// once, on first use, from GetAllowedItemKindsForTarget.
    /// </summary>
    private static void EditItemKind(Func<GameObject, Texture2D> getTexture2D, GamePrefabs prefabs, ref ItemKind itemKind)
    {
        if (countKinds == null)
        {
            countKinds = new List<Texture>();
            kindToInt = new Dictionary<ItemKind, int>();
            intToKind = new Dictionary<int, ItemKind>();
            List<ItemKind> itemKindsAllowed = GetAllowedItemKindsForTarget();
            int i = 0;
            foreach (var kind in itemKindsAllowed)
            {
                var cachedKind = kind;
                countKinds.Add(GetTexture(() => prefabs.GetPrefab(cachedKind, ColorKind.Random, true), String.Format("EditItemKind{0}", kind), prefabs, getTexture2D));
                kindToInt[kind] = i;
                intToKind[i] = kind;
                i++;
            }

            countKindsArray = countKinds.ToArray();
        }
        GUILayout.BeginHorizontal();
        int value = 0;
        // A kind outside the allowed list shows index 0, which is Normal, as selected. Picking any
        // cell writes that kind back through the ref.
        kindToInt.TryGetValue(itemKind, out value);
        var newValue = GUILayout.SelectionGrid(value, countKindsArray, 5);
        intToKind.TryGetValue(newValue, out itemKind);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Draws a labelled integer text box. The text is rebuilt from value every frame, so an edit is
    /// applied in the frame it is typed. Text that fails to parse sets value to 0 before check
    /// runs: clearing the rows field stores 0, and its clamp turns that into 1. Save is called on
    /// any change to the text, valid or not.
    /// </summary>
    public static void IntField(string caption, ref int value, Action save, Func<int, int> check = null, bool wordWrap = true)
    {
        GUILayout.BeginHorizontal();
        // Outside the Unity editor a flexible space pushes the row to the right.
        if (!Application.isEditor)
        {
            GUILayout.FlexibleSpace();
        }
        var str = value.ToString();
        GUILayout.Label(Localization.Get(caption));
        var newStr = GUILayout.TextField(str);
        if (str != newStr)
        {
            int.TryParse(newStr, out value);
            if (check != null)
            {
                value = check(value);
            }
            if (save != null)
            {
                save();
            }
        }
        // With wordWrap false a trailing space keeps the row packed to the left.
        if (!wordWrap)
        {
            GUILayout.FlexibleSpace();
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Toggle that writes back and saves only when the state flips.
    /// </summary>
    public static void BoolField(string caption, ref bool value, Action save)
    {
        GUILayout.BeginHorizontal();
        if (!Application.isEditor)
        {
            GUILayout.FlexibleSpace();
        }
        var oldValue = value;
        var newValue = GUILayout.Toggle(oldValue, Localization.Get(caption));
        if (oldValue != newValue)
        {
            value = newValue;
            if (save != null)
            {
                save();
            }
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Float counterpart of IntField, with the same rule that unparsable text sets 0. The text is
    /// regenerated from the stored value, so only text that survives the round trip through
    /// ToString persists between frames.
    /// </summary>
    public static void FloatField(string caption, ref float value, Action save, Func<float, float> check = null)
    {
        GUILayout.BeginHorizontal();
        if (!Application.isEditor)
        {
            GUILayout.FlexibleSpace();
        }
        var str = value.ToString();
        GUILayout.Label(Localization.Get(caption));
        var newStr = GUILayout.TextField(str);
        if (str != newStr)
        {
            float.TryParse(newStr, out value);
            if (check != null)
            {
                value = check(value);
            }
            if (save != null)
            {
                save();
            }
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// String field. The check delegate runs after the new text is stored, so a limit such as
    /// LimitLength replaces what was typed.
    /// </summary>
    public static void StringField(string caption, ref string value, Action save, Func<string, string> check = null)
    {
        GUILayout.BeginHorizontal();
        if (!Application.isEditor)
        {
            GUILayout.FlexibleSpace();
        }
        var str = value.ToString();
        GUILayout.Label(Localization.Get(caption));
        var newStr = GUILayout.TextField(str);
        if (str != newStr)
        {
            value = newStr;
            if (check != null)
            {
                value = check(value);
            }
            if (save != null)
            {
                save();
            }
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Returns the cached texture for key, or renders one from the prefab the delegate returns. A
    /// missing prefab, or null prefabs, returns null without caching, so the lookup runs again on
    /// later calls. Keys must describe everything that changes the image, because the first texture
    /// stored under a key is reused.
    /// </summary>
    static Texture2D GetTexture(Func<GameObject> getPrefab, string key, GamePrefabs prefabs, Func<GameObject, Texture2D> getTexture2D)
    {
        Texture2D texture = null;
        if (!textures.TryGetValue(key, out texture))
        {
            if (prefabs != null)
            {
                var prefab = getPrefab();
                if (prefab != null)
                {
                    texture = getTexture2D(prefab);
                    textures.Add(key, texture);
                }
            }
        }
        return texture;
    }

    /// <summary>
    /// Draws the brush palette on the right side of the editor area and loads the chosen entry into
    /// the current-brush fields. The brushes are built lazily on the first draw after startup or
    /// after ReloadTextures.
    /// </summary>
    static void DrawPalette(
        LevelConfig level,
        Func<GameObject, Texture2D> getTexture2D,
        GamePrefabs prefabs,
        int cellSize,
        int paletteWidth,
        int brushPerRow,
        Vector2 rectSize)
    {
        if (brushes == null)
        {
            FillBrushes(getTexture2D, prefabs);
        }
        if (brushes != null)
        {
            // The grid height rounds up to whole rows: 60 brushes at 7 per row give (60 + 6) / 7 =
            // 9 rows, so 630 pixels at a 70-pixel cell size.
            selectedBrush = GUI.SelectionGrid(new Rect(rectSize.x - paletteWidth, 0, paletteWidth, (brushes.Length + brushPerRow - 1) / brushPerRow * cellSize), selectedBrush, brushes, brushPerRow);
            // selectedBrush indexes the parallel lists filled by FillBrushes.
            currentBrush = brushKinds[selectedBrush];
            currentBrushColor = brushColors[selectedBrush];
            currentBrushCandy = brushCandies[selectedBrush];
        }
    }

    /// <summary>
    /// Draws four arrow buttons in a plus shape to the right of the grid, placed from
    /// MaxNumberOfColumns. Each one moves the section window and then saves.
    /// </summary>
    static void ShiftButtons(Action save, int cellSize)
    {
        if (GUI.Button(new Rect((MaxNumberOfColumns + 3.5f) * cellSize, cellSize * 1.25f, 32, 32), "→"))
        {
            ShiftRight();
            save();
        }
        if (GUI.Button(new Rect((MaxNumberOfColumns + 2.5f) * cellSize, cellSize * 1.25f, 32, 32), "←"))
        {
            ShiftLeft();
            save();
        }
        if (GUI.Button(new Rect((MaxNumberOfColumns + 3) * cellSize, cellSize * 0.75f, 32, 32), "↑"))
        {
            ShiftUp();
            save();
        }
        if (GUI.Button(new Rect((MaxNumberOfColumns + 3) * cellSize, cellSize * 1.75f, 32, 32), "↓"))
        {
            ShiftDown();
            save();
        }
    }

    /// <summary>
    /// Moves the view one column right. It lowers offsetX while it is positive; at 0 it inserts a
    /// default cell at the start of every backing row instead, so the content moves right and the
    /// offset stays 0.
    /// </summary>
    public static void ShiftRight()
    {
        if (currentSection.offsetX > 0)
        {
            --currentSection.offsetX;
        }
        else
        {
            foreach (var row in currentSection.rows)
            {
                row.cells.Insert(0, LevelConfigBoard.GetDefaultCell());
            }
        }
    }

    /// <summary>
    /// Moves the view one column left by raising offsetX. When the window's right edge reaches the
    /// end of row 0, one default cell is appended to every row. For example, with 9 columns, an
    /// offset that rises to 1 and a row 0 of 9 cells, 9 + 1 &gt;= 9 holds and the rows grow to 10.
    /// </summary>
    public static void ShiftLeft()
    {
        ++currentSection.offsetX;
        if (GetNumberOfColumnsForRow(0) + currentSection.offsetX >= currentSection.rows[0].cells.Count)
        {
            foreach (var row in currentSection.rows)
            {
                row.cells.Add(LevelConfigBoard.GetDefaultCell());
            }
        }
    }

    /// <summary>
    /// Moves the view one row down. It lowers offsetY while it is positive; at 0 it inserts an
    /// empty row at the top.
    /// </summary>
    public static void ShiftDown()
    {
        if (currentSection.offsetY > 0)
        {
            --currentSection.offsetY;
        }
        else
        {
            //extend rows
            var newRow = new Row()
            {
                cells = new List<CellConfig>()
            };
            currentSection.rows.Insert(0, newRow);
        }
        // Pads every row from the window's top onward to the visible width plus offsetX, which
        // also fills the new empty row with default cells.
        for (int i = currentSection.offsetY; i < currentSection.rows.Count; i++)
        {
            while (currentSection.rows[i].cells.Count < GetNumberOfColumnsForRow(i) + currentSection.offsetX)
            {
                currentSection.rows[i].cells.Add(LevelConfigBoard.GetDefaultCell());
            }
        }
    }

    /// <summary>
    /// Moves the view one row up by raising offsetY. Empty rows are appended until the backing list
    /// is longer than offsetY plus the visible row count, which leaves at least one row beyond the
    /// window. For example, offsetY 1 with 9 visible rows needs more than 10 rows. The padding loop
    /// then gives those rows their cells.
    /// </summary>
    public static void ShiftUp()
    {
        ++currentSection.offsetY;
        while (FixedHeight() && currentSection.offsetY + currentSection.numberOfRows >= currentSection.rows.Count)
        {
            //extend rows
            var newRow = new Row()
            {
                cells = new List<CellConfig>()
            };
            currentSection.rows.Add(newRow);
        }
        for (int i = currentSection.offsetY; i < currentSection.rows.Count; i++)
        {
            while (currentSection.rows[i].cells.Count < GetNumberOfColumnsForRow(i) + currentSection.offsetX)
            {
                currentSection.rows[i].cells.Add(LevelConfigBoard.GetDefaultCell());
            }
        }
    }

    /// <summary>
    /// Works on the backing row at row + offsetY. Only cells holding nothing or a plain item become
    /// plain items with a random colour. Random.Range excludes its integer maximum, so with 5
    /// colours the value cast to ColorKind is 1 to 5.
    /// </summary>
    public static void RandomizeRow(int row, int numberOfColours)
    {
        foreach (var cell in currentSection.rows[row + currentSection.offsetY].cells)
        {
            if (cell.startItem == ItemKind.None || cell.startItem == ItemKind.Normal)
            {
                cell.startItem = ItemKind.Normal;
                cell.startColor = (ColorKind)UnityEngine.Random.Range(1, numberOfColours + 1);
            }
        }
    }

    /// <summary>
    /// Clears each cell of the backing row at row + offsetY.
    /// </summary>
    public static void ClearRow(int row)
    {
        foreach (var cell in currentSection.rows[row + currentSection.offsetY].cells)
        {
            cell.Clear();
        }
    }

    /// <summary>
    /// Resets each cell of the backing row at row + offsetY through SetDefault.
    /// </summary>
    public static void SetDefaultRow(int row)
    {
        foreach (var cell in currentSection.rows[row + currentSection.offsetY].cells)
        {
            cell.SetDefault();
        }
    }

    /// <summary>
    /// Draws the per-row buttons in Shift mode at half-cell steps right of columnCount, at the
    /// row's height. Each one edits the section row at y and saves.
    /// </summary>
    static void RowButtons(LevelConfig level, Action save, int columnCount, int cellSize, int y)
    {
        //randomize candies
        if (GUI.Button(new Rect((columnCount + 0.5f) * cellSize, cellSize * (y + 0.25f), 32, 32), "R"))
        {
            RandomizeRow(y, level.numberOfColours);
            save();
        }
        //clear row
        if (GUI.Button(new Rect((columnCount + 1) * cellSize, cellSize * (y + 0.25f), 32, 32), "C"))
        {
            ClearRow(y);
            save();
        }
        //set default row
        if (GUI.Button(new Rect((columnCount + 1.5f) * cellSize, cellSize * (y + 0.25f), 32, 32), "?"))
        {
            SetDefaultRow(y);
            save();
        }
    }

    /// <summary>
    /// Shows the tutorial toggles for one available cell in the chosen step. The bounds checks let
    /// steps whose shape differs from the grid, or a tutorialStep left beyond a shortened list,
    /// draw nothing instead of throwing.
    /// </summary>
    static void TutorialEditor(LevelConfig level, Action save, Color originalColor, int y, int x, CellConfig cell, int left, int top, int cellSize)
    {
        GUI.backgroundColor = originalColor;
        if (tutorialStep < level.tutorial.Count && level.tutorial[tutorialStep].rows.Count > y && level.tutorial[tutorialStep].rows[y].cells.Count > x)
        {
            Rect rect;
            var tutorialCell = level.tutorial[tutorialStep].rows[y].cells[x];
            if (cell.isAvalable)
            {
                rect = new Rect(left, top, cellSize, 15);
                // The second toggle sits 20 pixels below the first inside the same cell.
                top += 20;
                var oldValue = tutorialCell.isVisible;
                var newValue = GUI.Toggle(rect, oldValue, "visible");
                if (oldValue != newValue)
                {
                    tutorialCell.isVisible = newValue;
                    save();
                }
                rect = new Rect(left, top, cellSize, 15);
                oldValue = tutorialCell.canMove;
                newValue = GUI.Toggle(rect, oldValue, "can move");
                if (oldValue != newValue)
                {
                    tutorialCell.canMove = newValue;
                    save();
                }
            }
        }
    }

    /// <summary>
    /// Movable window over a backing grid. The rows and cells hold the data, offsetX and offsetY
    /// place the window, and numberOfRows and numberOfColumns set its visible size. The Shift
    /// methods, the row buttons, GetCell and CheckItem all go through it.
    /// </summary>
    static Section currentSection = new Section();

    /// <summary>
    /// Drops the palette and the texture cache, so the next frames render every texture again and
    /// FillBrushes runs again.
    /// </summary>
    public static void ReloadTextures()
    {
        brushes = null;
        textures.Clear();
    }

    /// <summary>
    /// Looks up a cell by window coordinates. It returns null when the position is outside the
    /// visible window or outside the backing rows after adding the offsets. For example, column 2
    /// with offsetX 1 reads backing column 3.
    /// </summary>
    public static CellConfig GetCell(int column, int row)
    {
        var newColumn = column;
        var newRow = row;
        if (newRow < 0 ||
            newColumn < 0 ||
            newRow >= currentSection.numberOfRows ||
            newColumn >= currentSection.numberOfColumns)
        {
            return null;
        }

        newColumn += currentSection.offsetX;
        newRow += currentSection.offsetY;
        if (newRow < 0 ||
            newColumn < 0 ||
            newRow >= currentSection.rows.Count ||
            newColumn >= currentSection.rows[newRow].cells.Count)
        {
            return null;
        }
        return currentSection.rows[newRow].cells[newColumn];
    }

    /// <summary>
    /// Tests whether two closed integer ranges overlap: [2,3] and [3,4] share 3 and return true,
    /// while [2,3] and [4,5] return false.
    /// </summary>
    private static bool Crosses(int a1, int a2, int b1, int b2)
    {
        var overlapStart = Math.Max(a1, b1);
        var overlapEnd = Math.Min(a2, b2);
        return overlapStart <= overlapEnd;
    }

    /// <summary>
    /// Validates that CandyAround candies will fit in this cell.
    /// Removes data from cell where candy will be CandyAround
    /// </summary>
    /// <param name="column"></param>
    /// <param name="row"></param>
    /// <param name="kind"></param>
    /// <returns></returns>
    public static bool CheckItem(int column, int row, ItemKind kind)
    {
        // ItemKind.None skips all checks and returns true. Otherwise the footprint must fit the
        // window: a 2×2 item at column 3 fits 5 columns, since 3 + 2 is not greater than 5, but at
        // column 4 it is refused.
        if (kind != ItemKind.None)
        {
            int height, width;
            CandyHelper.GetCandyDimensions(kind, out width, out height);
            if (column + width > currentSection.numberOfColumns ||
                row + height > currentSection.numberOfRows)
            {
                return false;
            }

            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    // The anchor cell is left untouched because it is about to receive the item;
                    // every other covered cell is cleared.
                    if (i == 0 && j == 0)
                    {
                        //do nothing
                    }
                    else
                    {
                        var around = GetCell(column + i, row + j);
                        if (around != null)
                        {
                            around.Clear();
                        }
                    }
                }
            }

            // Any other item on the window whose own footprint overlaps the new one is cleared.
            // Both ranges are inclusive, so an item ending in the column where the new one starts
            // counts as overlapping.
            for (int y = 0; y < currentSection.numberOfRows; y++)
            {
                for (int x = 0; x < GetNumberOfColumnsForRow(y); x++)
                {
                    if (x == column && y == row)
                    {
                        continue;
                    }

                    var cell = GetCell(x, y);
                    if (cell.startItem != ItemKind.None)
                    {
                        int h, w;
                        CandyHelper.GetCandyDimensions(cell.startItem, out w, out h);
                        if (Crosses(column, column + width - 1, x, x + w - 1) && Crosses(row, row + height - 1, y, y + h - 1))
                        {
                            cell.Clear();
                        }
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Builds the palette in display order: coloured candies, cell and marker brushes, large
    /// candies, then gravity and admin brushes. The parallel lists are recreated here so that their
    /// indices match brushes. Candy entries without a texture are left out, while the other entries
    /// fall back to text.
    /// </summary>
    private static void FillBrushes(Func<GameObject, Texture2D> getTexture2D, GamePrefabs prefabs)
    {
        var brushList = new List<GUIContent>();
        brushKinds = new List<BrushKind>();
        brushColors = new List<ColorKind>();
        brushCandies = new List<ItemKind>();
        //candies
        foreach (var candy in new ItemKind[]{
            ItemKind.Normal,
            ItemKind.LineVertical,
            ItemKind.LineHorizontal,
            ItemKind.Fantik,
            ItemKind.BonusTime,
            ItemKind.BonusTurn,
            ItemKind.Harvest,
        })
        {
            // One entry per colour of each candy kind, skipped when no prefab texture exists for
            // that pair.
            foreach (ColorKind candyColor in Enum.GetValues(typeof(ColorKind)))
            {
                AddBrush(brushList, getTexture2D, prefabs, prefabs.GetPrefab(candy, candyColor, false), BrushKind.Candy, candy, candyColor, true);
            }
        }

        AddBrush(brushList, getTexture2D, prefabs, null, BrushKind.NoJelly, removeNull: false);
        AddBrush(brushList, getTexture2D, prefabs, prefabs.GetPrefab(CellKind.Jelly, true), BrushKind.Jelly, removeNull: false);
        AddBrush(brushList, getTexture2D, prefabs, prefabs.GetPrefab(CellKind.Jelly2, true), BrushKind.Jelly2, removeNull: false);
        AddBrush(brushList, getTexture2D, prefabs, prefabs.GetPrefab(CellKind.Jelly3, true), BrushKind.Jelly3, removeNull: false);
        AddBrush(brushList, getTexture2D, prefabs, prefabs.GetPrefab(CellKind.Jelly4, true), BrushKind.Jelly4, removeNull: false);
        AddBrush(brushList, getTexture2D, prefabs, prefabs.GetPrefab(CellKind.Chocolate, true), BrushKind.Chocolate, removeNull: false);
        AddBrush(brushList, getTexture2D, prefabs, prefabs.GetPrefab(CellKind.MovingJelly, true), BrushKind.MovingJelly, removeNull: false);
        AddBrush(brushList, getTexture2D, prefabs, prefabs.cagePrefab, BrushKind.Cage, removeNull: false);
        AddBrush(brushList, getTexture2D, prefabs, prefabs.passable, BrushKind.Pasable, removeNull: false);
        AddBrush(brushList, getTexture2D, prefabs, prefabs.available, BrushKind.Available, removeNull: false);
        AddBrush(brushList, getTexture2D, prefabs, prefabs.Collector, BrushKind.Collector, removeNull: false);
        AddBrush(brushList, getTexture2D, prefabs, null, BrushKind.Empty, removeNull: false);
        AddBrush(brushList, getTexture2D, prefabs, null, BrushKind.Clear, removeNull: false);
        AddBrush(brushList, getTexture2D, prefabs, prefabs.generatorOn, BrushKind.GeneratorOn, removeNull: false);
        AddBrush(brushList, getTexture2D, prefabs, prefabs.generatorOff, BrushKind.GeneratorOff, removeNull: false);

        // The large candies are added only with their Random-colour prefab, and only when a
        // texture exists.
        AddBrush(brushList, getTexture2D, prefabs, prefabs.GetPrefab(ItemKind.Cake, ColorKind.Random, false), BrushKind.Candy, ItemKind.Cake, removeNull: true);
        AddBrush(brushList, getTexture2D, prefabs, prefabs.GetPrefab(ItemKind.Mega, ColorKind.Random, false), BrushKind.Candy, ItemKind.Mega, removeNull: true);
        AddBrush(brushList, getTexture2D, prefabs, prefabs.GetPrefab(ItemKind.Joker, ColorKind.Random, false), BrushKind.Candy, ItemKind.Joker, removeNull: true);

        // Four gravity brushes. The direction index travels in the candy slot, and PaintCell casts
        // it back to GravityDirection.
        for (int i = 0; i < 4; i++)
        {
            AddBrush(brushList, getTexture2D, prefabs, prefabs.GetGravity((GravityDirection)i, false), BrushKind.Gravity, (ItemKind)i, removeNull: false);
        }

        // Candies in this list get the same per-colour treatment, but only for admins.
        if (ServerLevels.admin)
        {
            var adminOnly = new List<ItemKind>()
            {
            };

            foreach (ItemKind candy in adminOnly)
            {
                foreach (ColorKind candyColor in Enum.GetValues(typeof(ColorKind)))
                {
                    AddBrush(brushList, getTexture2D, prefabs, prefabs.GetPrefab(candy, candyColor, false), BrushKind.Candy, candy, candyColor, true);
                }
            }
        }

        brushes = brushList.ToArray();
    }

    /// <summary>
    /// Applies one brush to one cell. Available and Pasable flip their flags, and Pasable also
    /// makes the cell unavailable. The generator brushes flip between their forced state and
    /// AutoDetect, and only on available cells: GeneratorOn moves ForceDisabled or AutoDetect to
    /// ForceEnabled and ForceEnabled back to AutoDetect. Every other brush first makes the cell
    /// available.
    /// </summary>
    private static void PaintCell(CellConfig cell, BrushKind brush, ItemKind candy, ColorKind color)
    {
        if (brush == BrushKind.Available)
        {
            cell.isAvalable = !cell.isAvalable;
        }
        else if (brush == BrushKind.Pasable)
        {
            cell.isPassable = !cell.isPassable;
            cell.isAvalable = false;
        }
        else if (brush == BrushKind.GeneratorOn)
        {
            if (cell.isAvalable)
            {
                cell.generator = cell.generator == GeneratorState.ForceEnabled ?
                    GeneratorState.AutoDetect :
                    GeneratorState.ForceEnabled;
            }
        }
        else if (brush == BrushKind.GeneratorOff)
        {
            if (cell.isAvalable)
            {
                cell.generator = cell.generator == GeneratorState.ForceDisabled ?
                    GeneratorState.AutoDetect :
                    GeneratorState.ForceDisabled;
            }
        }
        else
        {
            cell.isAvalable = true;
            switch (brush)
            {
                case BrushKind.None:
                    cell.Clear();
                    break;
                case BrushKind.Cage:
                    cell.cage = !cell.cage;
                    break;
                case BrushKind.Collector:
                    cell.collector = !cell.collector;
                    break;
                case BrushKind.Empty:
                    cell.startItem = ItemKind.None;
                    break;
                case BrushKind.Clear:
                    cell.Clear();
                    // Clear resets the cell and then places a plain item of random colour.
                    cell.startItem = ItemKind.Normal;
                    cell.startColor = ColorKind.Random;
                    break;
                case BrushKind.NoJelly:
                    cell.cellKind = CellKind.Normal;
                    break;
                case BrushKind.Jelly:
                    cell.cellKind = CellKind.Jelly;
                    break;
                case BrushKind.Jelly2:
                    cell.cellKind = CellKind.Jelly2;
                    break;
                case BrushKind.Jelly3:
                    cell.cellKind = CellKind.Jelly3;
                    break;
                case BrushKind.Jelly4:
                    cell.cellKind = CellKind.Jelly4;
                    break;
                case BrushKind.Chocolate:
                    cell.cellKind = CellKind.Chocolate;
                    break;
                case BrushKind.MovingJelly:
                    cell.cellKind = CellKind.MovingJelly;
                    break;
                case BrushKind.Gravity:
                    // candy carries the direction index set in FillBrushes.
                    cell.gravity = (GravityDirection)candy;
                    break;
                case BrushKind.Candy:
                    cell.startItem = candy;
                    cell.startColor = color;
                    // When the cell reports that it lies over the candy, its cell kind is reset to
                    // Normal.
                    if (cell.IsCellOverCandy())
                    {
                        cell.cellKind = CellKind.Normal;
                    }
                    break;
                default:
                    Debug.LogError("Unknown currentBrush " + brush);
                    break;
            }
        }
    }

    /// <summary>
    /// Options that sit between the time limit and the colour count. The row and column counts are
    /// clamped to 1 through 9, so typing 12 stores 9.
    /// </summary>
    private static void EditOptionCustom(LevelConfig level, Action save)
    {
        FloatField("EditorAddTimeForEveryMove", ref level.addTimeForEveryMove, save);
        IntField("EditorNumberOfRows", ref level.numberOfRows, save, (x) => Mathf.Clamp(x, 1, 9), true);
        FloatField("EditorChocolateSpawnDelay", ref level.ChocolateSpawnDelay, save);
        IntField("EditorNumberOfColumns", ref level.numberOfColumns, save, (x) => Mathf.Clamp(x, 1, 9), true);
    }

    /// <summary>
    /// Options drawn after the win condition: target candies and item generators, each edited as a
    /// list.
    /// </summary>
    private static void EditOptionsPostCustom(LevelConfig level, Action save, Func<GameObject, Texture2D> getTexture2D, GamePrefabs prefabs)
    {
        EditItemCount("TargetCandies", level.TargetCandies, save, getTexture2D, prefabs);
        EditItemGenerator("ItemGenerator", level.ItemGenerator, save, getTexture2D, prefabs);
    }

    /// <summary>
    /// Item kinds offered by the target and generator pickers. The list order sets the picker
    /// index, so Normal is index 0.
    /// </summary>
    private static List<ItemKind> GetAllowedItemKindsForTarget()
    {
        List<ItemKind> itemKindsAllowed = new List<ItemKind>();
        itemKindsAllowed.Add(ItemKind.Normal);
        itemKindsAllowed.Add(ItemKind.LineHorizontal);
        itemKindsAllowed.Add(ItemKind.LineVertical);
        itemKindsAllowed.Add(ItemKind.Mega);
        itemKindsAllowed.Add(ItemKind.Harvest);
        itemKindsAllowed.Add(ItemKind.Cake);
        itemKindsAllowed.Add(ItemKind.Fantik);
        itemKindsAllowed.Add(ItemKind.BonusTime);
        itemKindsAllowed.Add(ItemKind.BonusTurn);
        return itemKindsAllowed;
    }

    /// <summary>
    /// Draws an exit marker at the target cell of each enabled teleport on top of the grid. The
    /// marker sits 15 pixels right of the target's origin and starts at its top edge: target column
    /// 2, row 1 at 70 pixels gives a 65×80 label at (155, 70).
    /// </summary>
    static void DrawTeleportOut(LevelConfig level, Func<GameObject, Texture2D> getTexture2D, GamePrefabs prefabs, int cellSize)
    {
        for (int y = 0; y < level.numberOfRows; y++)
        {
            for (int x = 0; x < level.numberOfColumns; x++)
            {
                var cell = level.GetCell(x, y);
                if (cell.TeleportEnabled())
                {
                    var markerLeft = cell.teleport.column * cellSize + 10;
                    var markerTop = cell.teleport.row * cellSize + 10;
                    GUI.Label(new Rect(markerLeft + 5, markerTop - 10, cellSize - 5, cellSize + 10), new GUIContent(GetTexture(() => prefabs.teleportOut, "teleportOut", prefabs, getTexture2D)));
                }
            }
        }
    }

    /// <summary>
    /// Special mode per-cell controls. A cell availability toggle always shows; below it, 15 pixels
    /// lower, a passable toggle shows for unavailable cells and a cage toggle for available ones.
    /// Each toggle saves only on change.
    /// </summary>
    static void SpecialEditor(LevelConfig level, Action save, Color originalColor, int left, int top, int cellSize, CellConfig cell, int x, int y)
    {
        GUI.backgroundColor = originalColor;
        var rect = new Rect(left, top, cellSize, 15);
        var oldBool = cell.isAvalable;
        var newBool = GUI.Toggle(rect, oldBool, Localization.Get("CellToggle"));
        if (cell.isAvalable != newBool)
        {
            cell.isAvalable = newBool;
            save();
        }

        if (!cell.isAvalable)
        {
            top += 15;
            rect = new Rect(left, top, cellSize, 15);
            oldBool = cell.isPassable;
            newBool = GUI.Toggle(rect, oldBool, Localization.Get("PassableToggle"));
            if (cell.isPassable != newBool)
            {
                cell.isPassable = newBool;
                save();
            }
        }
        else
        {
            top += 15;
            rect = new Rect(left, top, cellSize, 15);
            oldBool = cell.cage;
            newBool = GUI.Toggle(rect, oldBool, Localization.Get("CageToggle"));
            if (cell.cage != newBool)
            {
                cell.cage = newBool;
                save();
            }
        }
    }

    /// <summary>
    /// Teleport mode for one available cell. A transparent button covering the cell enables the
    /// teleport, creating its config if needed, while a right click on an enabled teleport disables
    /// it. When enabled, the button moves down 15 pixels to make room for two fields holding the
    /// target column and row. It returns true when either field fails to parse, so nothing is saved
    /// and the caller goes on to the next cell.
    /// </summary>
    static bool TeleportEditor(Action save, CellConfig cell, int top, int left, int cellSize, Color originalColor)
    {
        if (cell.isAvalable)
        {
            int height = 15;
            int buttonTop = cell.TeleportEnabled() ? top + height : top;
            if (GUI.Button(new Rect(left, buttonTop, cellSize, cellSize), String.Empty))
            {
                // Event button 1 is the right mouse button; left and middle clicks fall through to
                // enable.
                if (cell.TeleportEnabled() && Event.current.button == 1)
                {
                    cell.teleport.Disable();
                }
                else
                {
                    // The config is created on the first click.
                    if (cell.teleport == null)
                    {
                        //first creation
                        cell.teleport = new TeleportConfig();
                    }
                    cell.teleport.Enable();
                }
                save();
            }
            // The colour is restored before the fields, so they draw normally. This also covers
            // the early returns that make the caller skip its own restore.
            GUI.backgroundColor = originalColor;
            if (cell.TeleportEnabled())
            {
                Rect rect = new Rect(left, top, cellSize / 2, height);
                var text = GUI.TextField(rect, cell.teleport.column.ToString());
                int newColumn;
                if (!int.TryParse(text, out newColumn))
                {
                    return true;
                }

                rect = new Rect(left + cellSize / 2, top, cellSize / 2, height);
                text = GUI.TextField(rect, cell.teleport.row.ToString());
                int newRow;
                if (!int.TryParse(text, out newRow))
                {
                    return true;
                }

                if (newColumn != cell.teleport.column || newRow != cell.teleport.row)
                {
                    cell.teleport.column = newColumn;
                    cell.teleport.row = newRow;
                    save();
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Creates a new GameObject holding a LevelConfig filled with rows × columns available cells,
    /// each starting with a plain item; the default size gives 81 cells. It does not call
    /// OnLevelChanged and does not touch the current section.
    /// </summary>
    public static LevelConfig CreateNewLevel(int rows = 9, int columns = 9)
    {
        var go = new GameObject("Level");
        var newLevel = go.AddComponent<LevelConfig>();

        newLevel.numberOfRows = rows;
        newLevel.numberOfColumns = columns;

        newLevel.rows = new List<Row>();
        for (int row = 0; row < rows; row++)
        {
            var newRow = new Row()
            {
                cells = new List<CellConfig>()
            };
            for (int column = 0; column < columns; column++)
            {
                var cell = new CellConfig()
                {
                    isAvalable = true,
                    startItem = ItemKind.Normal,
                };
                newRow.cells.Add(cell);
            }
            newLevel.rows.Add(newRow);
        }
        return newLevel;
    }

    /// <summary>
    /// Draws the cell grid for every non-Options mode inside a scroll view that starts headerSize
    /// pixels down. Each cell gets its texture layers and then the current mode's control.
    /// </summary>
    static void EditCells(
        LevelConfig level,
        Vector2 rectSize,
        Func<GameObject, Texture2D> getTexture2D,
        GamePrefabs prefabs,
        Action save,
        int headerSize)
    {
        // With cellScale 1.21 this gives round(84.7) = 85 pixels, and the palette is seven cells
        // wide.
        var cellSize = Mathf.RoundToInt(70f * cellScale);
        int brushesWidth = 7;
        var paletteWidth = cellSize * brushesWidth;

        // In Palette mode the palette is drawn outside the scroll view at the right, and the view
        // shrinks by its width. Other modes use the full width, with content wide enough for the
        // shift and row buttons.
        if (currentMode == LevelEditorMode.Palette)
        {
            DrawPalette(level, getTexture2D, prefabs, cellSize, paletteWidth, brushesWidth, rectSize);

            scrollPosition = GUI.BeginScrollView(
              new Rect(0, headerSize, rectSize.x - paletteWidth, rectSize.y - headerSize),
              scrollPosition,
              new Rect(0, 0, MaxNumberOfColumns * cellSize, level.numberOfRows * cellSize),
              false, false);
        }
        else
        {
            scrollPosition = GUI.BeginScrollView(
              new Rect(0, headerSize, rectSize.x, rectSize.y - headerSize),
              scrollPosition,
              new Rect(0, 0, (MaxNumberOfColumns + 1.5f) * cellSize + 10 + paletteWidth, level.numberOfRows * cellSize),
              false, false);
        }

        if (currentMode == LevelEditorMode.Shift)
        {
            ShiftButtons(save, cellSize);
        }

        for (int y = 0; y < level.numberOfRows; y++)
        {
            var columnCount = GetNumberOfColumnsForRow(y); // worst case
            if (currentMode == LevelEditorMode.Shift)
            {
                RowButtons(level, save, MaxNumberOfColumns, cellSize, y);
            }

            for (int x = 0; x < columnCount; x++)
            {
                CellConfig cell = level.GetCell(x, y);
                int left = x * cellSize;
                int top = y * cellSize;
                //get textures
                Texture2D cellTexture = GetTexture(() => prefabs.GetPrefab(cell.cellKind, true), string.Format("{0}x{1}x{2}x{3}xJelly", cell.startItem, cell.startColor, cell.cellKind, currentMode), prefabs, getTexture2D);
                Texture2D candyTexture = GetTexture(() => prefabs.GetPrefab(cell.startItem, cell.startColor, true), string.Format("{0}x{1}x{2}x{3}xCandy", cell.startItem, cell.startColor, cell.cellKind, currentMode), prefabs, getTexture2D);
                //draw cell and image
                var originalColor = GUI.backgroundColor;
                // A clear background makes the per-cell buttons and toggles invisible over the
                // textures; the original colour is restored at the end of each cell.
                GUI.backgroundColor = Color.clear;
                var cellRect = new Rect(left, top, cellSize, cellSize);
                // Layers are drawn in order: cell kind, candy, cage, collector, teleport entry,
                // gravity and generator. Unavailable cells show only the passable marker, if set.
                if (cell.isAvalable)
                {
                    int height, width;
                    CandyHelper.GetCandyDimensions(cell.startItem, out width, out height);
                    GUI.Label(cellRect, new GUIContent(cellTexture));
                    if (!cell.IsCellOverCandy())
                    {
                        // Multi-cell candies are drawn across their whole footprint from the
                        // anchor cell, for example a 2×2 candy over 2 × cellSize squared.
                        GUI.Label(new Rect(left, top, cellSize * width, cellSize * height), new GUIContent(candyTexture));
                    }
                    if (cell.cage)
                    {
                        GUI.Label(cellRect, new GUIContent(GetTexture(() => prefabs.cagePrefab, "cage", prefabs, getTexture2D)));
                    }
                    if (cell.collector)
                    {
                        GUI.Label(cellRect, new GUIContent(GetTexture(() => prefabs.Collector, "collector", prefabs, getTexture2D)));
                    }
                    if (cell.TeleportEnabled())
                    {
                        var teleportRect = new Rect(left + 5, top + cellSize - 35, cellSize - 5, cellSize);
                        GUI.Label(teleportRect, new GUIContent(GetTexture(() => prefabs.teleportIn, "teleportIn", prefabs, getTexture2D)));
                    }
                    if (cell.gravity != GravityDirection.None)
                    {
                        // Gravity is drawn only when gravity prefabs exist; a missing texture is
                        // logged and the label drawn anyway.
                        if (prefabs.gravityPrefabs.Length > 0)
                        {
                            var gravity = GetTexture(() => prefabs.GetGravity(cell.gravity, false), "gravity" + cell.gravity, prefabs, getTexture2D);
                            if (gravity == null)
                            {
                                Debug.LogError("Could not get gravity prefab");
                            }
                            GUI.Label(cellRect, new GUIContent(gravity));
                        }
                    }
                    if (cell.generator == GeneratorState.ForceEnabled)
                    {
                        GUI.Label(cellRect, new GUIContent(GetTexture(() => prefabs.generatorOn, "generatorOn", prefabs, getTexture2D)));
                    }
                    else if (cell.generator == GeneratorState.ForceDisabled)
                    {
                        GUI.Label(cellRect, new GUIContent(GetTexture(() => prefabs.generatorOff, "generatorOff", prefabs, getTexture2D)));
                    }
                }
                else if (cell.isPassable)
                {
                    GUI.Label(cellRect, new GUIContent(GetTexture(() => prefabs.passable, "passable", prefabs, getTexture2D)));
                }

                switch (currentMode)
                {
                    case LevelEditorMode.Palette:
                        if (GUI.Button(new Rect(left, top, cellSize, cellSize), string.Empty))
                        {
                            // Candy brushes go through CheckItem first. It may refuse an item that
                            // does not fit, and it clears cells the new item will cover.
                            if (currentBrush != BrushKind.Candy || CheckItem(x, y, currentBrushCandy))
                            {
                                PaintCell(cell, currentBrush, currentBrushCandy, currentBrushColor);
                                save();
                            }
                        }
                        break;
                    case LevelEditorMode.Special:
                        SpecialEditor(level, save, originalColor, left, top, cellSize, cell, x, y);
                        break;
                    case LevelEditorMode.Teleport:
                        if (TeleportEditor(save, cell, top, left, cellSize, originalColor))
                        {
                            // Skips the colour restore below, which TeleportEditor has already
                            // done.
                            continue;
                        }
                        break;
                    case LevelEditorMode.Tutorial:
                        TutorialEditor(level, save, originalColor, y, x, cell, left, top, cellSize);
                        break;
                }

                GUI.backgroundColor = originalColor;
            }
        }

        // Teleport exit markers are drawn after every cell so that they sit on top, and before the
        // scroll view closes so that they scroll with the grid.
        DrawTeleportOut(level, getTexture2D, prefabs, cellSize);

        GUI.EndScrollView();
    }

    /// <summary>
    /// Modes offered in the header, in grid order. Tutorial and Special are added only for admins.
    /// </summary>
    private static List<LevelEditorMode> GetAllowedEditorModes()
    {
        var editorModes = new List<LevelEditorMode>();
        editorModes.Add(LevelEditorMode.Palette);
        editorModes.Add(LevelEditorMode.Shift);
        editorModes.Add(LevelEditorMode.Teleport);
        editorModes.Add(LevelEditorMode.Options);
        if (ServerLevels.admin)
        {
            editorModes.Add(LevelEditorMode.Tutorial);
            editorModes.Add(LevelEditorMode.Special);
        }
        return editorModes;
    }

    static void DrawMainButtons(LevelConfig level, Action save)
    {
    }

    /// <summary>
    /// Keeps the colour count between 4 and 6 inclusive.
    /// </summary>
    private static int LimitNumberOfColors(int count)
    {
        return Mathf.Clamp(count, 4, 6);
    }

    /// <summary>
    /// Must be called before drawing, since the column helpers read this static level.
    /// </summary>
    public static void OnLevelChanged(LevelConfig newLevel)
    {
        level = newLevel;
    }

    /// <summary>
    /// Every row has the level's column count, whatever the row index.
    /// </summary>
    public static int GetNumberOfColumnsForRow(int row)
    {
        return level.numberOfColumns;
    }

    /// <summary>
    /// Always true, so ShiftUp keeps appending rows until the window has a spare row below it.
    /// </summary>
    private static bool FixedHeight()
    {
        return true;
    }

    /// <summary>
    /// Used to place the shift and row buttons and to size the scroll content.
    /// </summary>
    public static int MaxNumberOfColumns { get { return level.numberOfColumns; } }

    /// <summary>
    /// Extra header height added to the grid's top offset; it adds nothing.
    /// </summary>
    private static int DrawCustomHeader(Action save)
    {
        return 0;
    }

    private static void OnPlayCustom(GameLogic gl)
    {
    }
}
