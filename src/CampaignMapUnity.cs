/*
 * Runs a draggable, optionally zoomable 2D level map through the main orthographic camera.
 * Dragging, fling inertia, the wheel, Page and Home/End keys and animated scrolls to a target all
 * end in SetScrollAbsolute, which keeps the camera inside combinedBounds. SetBounds has to run
 * before the clamping, collider and Resize code, because each of them reads combinedBounds.
 * OnMouseDown starts a press. LateUpdate turns pointer motion into camera movement and a velocity,
 * or opens the level for a short release over a level button, and Update then applies the leftover
 * velocity or the pending scrollTo. Level buttons are built from a prefab under each loader found
 * beneath Levels, and a static instance is set in Awake and cleared in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// Makes Update run in the editor as well, where its edit-mode branch rebuilds the buttons, the
/// bounds, the collider and the camera size.
/// </summary>
[ExecuteInEditMode]
public class CampaignMapUnity : MonoBehaviour
{
	/// <summary>
	/// Parent whose active loader descendants become the level buttons.
	/// </summary>
	public GameObject Levels;
	/// <summary>
	/// The renderers under this object, minus the excluded ones, define combinedBounds and with it
	/// the scroll limits.
	/// </summary>
	public GameObject Textures;
    /// <summary>
    /// When this is set, its loaders are numbered once from 101 and the reference is then cleared.
    /// </summary>
    public GameObject CreateLevels;
	public GameObject FinalDot;
    /// <summary>
    /// Selects which axes scroll and whether the wheel zooms; Update, SetScrollAbsolute,
    /// ScrollToObject and Resize all branch on it.
    /// </summary>
    public MapScrollType mapScrollType;

    public LevelButtonNewUnity levelButtonPrefab;

	public GameObject dotPrefab;

	public GameObject linePrefab;

	/// <summary>
	/// Set once the buttons are built; while it is false, UpdateLevelPrefabs refetches the loaders
	/// and recreates every button.
	/// </summary>
	public bool prefabsLoaded = false;

	internal Bounds relativeWidgetBounds;

	public static CampaignMapUnity instance = null;

	/// <summary>
	/// Divides the fit-to-map camera size in the zoomable modes, so 2 starts the view at half the
	/// fitted size before cameraScale applies.
	/// </summary>
	public float defaultScrollZoom = 2f;

	List<LevelButtonNewLoaderUnity> levelButtonNewLoaders = new List<LevelButtonNewLoaderUnity>();
    /// <summary>
    /// Multiplier applied to relativeWidgetBounds by the GetCurrentMap getters.
    /// </summary>
    float resizeKoef = 1f;

    /// <summary>
    /// Upper cap on the width/height aspect used when fitting the map width in the vertical modes.
    /// </summary>
    public float MaxRatio = 1f;

    /// <summary>
    /// Wheel zoom factor, clamped to 0.1–2 and multiplied into the zoomed camera size in Resize.
    /// </summary>
    float cameraScale = 1f;

	public float faceOffset = 1.1f; 


    private void Update()
    {
		// Edit-mode only; SetCollider recomputes the bounds before Resize, which reads them.
		if (Application.isEditor && !Application.isPlaying)
		{
			UpdateLevelPrefabs();
			SetCollider();
			Resize();
		}	

        // A pending animated scroll takes priority over dragging and inertia.
        if (scrollTo != null)
        {
            var deltaTo = scrollTo.Value - GetCurrentPosAbsolute();
            var deltaNorm = Vector2.Dot(deltaTo, scrollToDirection);
            // Stops once the camera has passed the target along the original direction (negative
            // dot product) or is within 0.0001 units, then snaps exactly onto it.
            if (deltaNorm < 0 || Vector2.Distance(GetCurrentPosAbsolute(), scrollTo.Value) < 0.0001f)
            {
                velocity = Vector2.zero;
                SetScrollAbsolute(scrollTo.Value);
                scrollTo = null;
                pressed = false;
            }
            else
            {
                // Blends velocity toward the speed that would cover the remaining gap in one
                // frame; at 60 fps koef is 0.25, and below 15 fps it exceeds 1, Lerp clamps it and
                // the camera lands in one step.
                float koef = Time.deltaTime * 15f;
                velocity = Vector2.Lerp(velocity, (scrollTo.Value - GetCurrentPosAbsolute()) / Time.deltaTime, koef);
                ScrollCameraBy(velocity * Time.deltaTime);
            }
        }
        else
        {
            // Inertia runs only while the button is up; while it is held, LateUpdate moves the
            // camera.
            if(!Input.GetMouseButton(0))
            {
                ScrollCameraBy(velocity * Time.deltaTime);

                float alpha;
                // Friction removes alpha·dt of the velocity per frame; at 60 fps that is about
                // 1.7% above 3 units/s and 8.3% below, so fast flings glide and slow ones stop
                // quickly.
                if(velocity.magnitude > 3f)
                {
                    alpha = 1f;
                }
                else
                {
                    alpha = 5f;
                }
				velocity -= velocity * alpha * Time.deltaTime;
				if (IngamePopup.PopupsShown() == false)
				{
					// The wheel axis is scaled into velocity units; in the zoom modes it changes
					// cameraScale instead and dy stays 0.
					float wheel = Input.GetAxis("Mouse ScrollWheel") * 30f;
					float dy = 0;
                    switch(mapScrollType)
                    {
                        case MapScrollType.None:
                            dy += wheel;
                            break;
                        case MapScrollType.Horizontal:
                            dy -= wheel;
                            break;
                        case MapScrollType.Vertical:
                            dy += wheel;
                            break;
                        case MapScrollType.Both:
                            // Each wheel reading multiplies the scale by 2^(−wheel·0.1); an axis
                            // value of 0.1 gives wheel 3 and a factor of about 0.81, which shrinks
                            // the view.
                            cameraScale = Mathf.Clamp(cameraScale * Mathf.Pow(2, - wheel * 0.1f), 0.1f, 2f);
                            if(WorldMapLogic.GetInstance() != null)
                            {
                                WorldMapLogic.GetInstance().ResizeScreen();
                            }
                            else
                            {
                                Debug.LogError("World map logic instance not found!");
                            }
                            break;
                        case MapScrollType.BothVertical:
                            cameraScale = Mathf.Clamp(cameraScale * Mathf.Pow(2, - wheel * 0.1f), 0.1f, 2f);
                            if(WorldMapLogic.GetInstance() != null)
                            {
                                WorldMapLogic.GetInstance().ResizeScreen();
                            }
                            else
                            {
                                Debug.LogError("World map logic instance not found!");
                            }
                            break;
                        default:
                            Debug.LogError("new scroll type:"+mapScrollType);
                            break;
                    }
					// Holding PageDown or PageUp adds 100 units/s to the velocity for each second
					// held.
					if (Input.GetKey(KeyCode.PageDown))
					{
						dy -= Time.deltaTime * 100;
					}
					if (Input.GetKey(KeyCode.PageUp))
					{
						dy += Time.deltaTime * 100;
					}
					// Horizontal maps take the input on x, and every other mode takes it on y.
					if(mapScrollType == MapScrollType.Horizontal)
                    {
						velocity.x += dy;
                    }
                    else
                    {
						velocity.y += dy;
                    }
					if (Utils.GetKeyDown(KeyCode.Home))
					{
						// Percent (1,1) is the maximum corner of the scroll range and (0,0) the
						// minimum; the velocity is cleared so that inertia does not carry the
						// camera away.
						SetScrollPercent(1f, 1f);
						velocity = Vector2.zero;
					}
					if (Utils.GetKeyDown(KeyCode.End))
					{
						SetScrollPercent(0f, 0f);
						velocity = Vector2.zero;
					}
				}
			}
        }
	}

    private void Awake()
    {
		// Claims the static instance before the buttons are built.
		instance = this;

        UpdateLevelPrefabs();

		if (The.progress != null)
			The.progress.Check();
	}

    public void SetBounds()
    {
        // Reset first, so if no renderer qualifies the result is an empty box at the origin.
        combinedBounds = new Bounds();    

        bool boundsSet = false;

        Renderer[] renderers = Textures.GetComponentsInChildren<Renderer>();
        foreach (Renderer ren in renderers)
        {
            // Skips the map's own renderer, renderers with a Background component and renderers
            // tagged WorldMapTile.
            if (ren != GetComponent<Renderer>())
            if (ren.GetComponent<Background>() == null)
            if(ren.transform.tag != "WorldMapTile")
            {
                {
                    // The first renderer seeds the box, because encapsulating into the default
                    // Bounds would pull the origin in.
                    if (boundsSet == false)
                    {
                        boundsSet = true;
                        combinedBounds = ren.bounds;
                    }

                    combinedBounds.Encapsulate(ren.bounds);
                }
            }
        }
    }

    public void SetCollider()
    {
        SetBounds();

        BoxCollider2D boxCollider = gameObject.GetComponent<BoxCollider2D>();
        if (boxCollider == null)
        {
            // Added on demand so that OnMouseDown receives clicks over the whole map area.
            boxCollider = gameObject.AddComponent<BoxCollider2D>();
        }

        boxCollider.size = combinedBounds.size;
        // The collider centre is local, so the world centre is shifted by the object's position.
        boxCollider.center = combinedBounds.center - gameObject.transform.position;
    }

    public static CampaignMapUnity GetInstance()
    {
        // Lookup order is the cached instance, then the world map's CampaignsMap reference, then a
        // scene search; whichever is found is cached.
        if (instance == null && WorldMapLogic.GetInstance() != null)
        {
            instance = WorldMapLogic.GetInstance().CampaignsMap;
        }

        if(instance == null)
        {
            instance = FindObjectOfType(typeof(CampaignMapUnity)) as CampaignMapUnity;
        }
    
        return instance;
	}

	private void OnDestroy()
	{
		// Cleared only when this object is the registered one, so destroying a duplicate leaves
		// the live instance in place.
		if (instance == this)
			instance = null;
	}

	internal List<LevelButtonNewUnity> GetLevelButtonList()
    {
        List<LevelButtonNewUnity> result = new List<LevelButtonNewUnity>();

        // Fills the loader list lazily; a loader whose button was never created adds a null entry.
        if(levelButtonNewLoaders.Count == 0)
        {
            Debug.Log("Zero loaders!");
            FillLevelButtonLoadersList();
        }

        foreach (var loader in levelButtonNewLoaders)
        {
            result.Add(loader.levelButton);
        }
        return result;
    }


    void FillLevelButtonLoadersList()
    {
        // Rebuilt from scratch so that removed loaders drop out; GetComponentsInChildren without
        // arguments skips inactive objects.
        levelButtonNewLoaders.Clear();

        if(Levels != null)
        {
            var loaders = Levels.GetComponentsInChildren<LevelButtonNewLoaderUnity>();
            foreach (var loader in loaders)
            {
                levelButtonNewLoaders.Add(loader);
            }
        }

        Debug.Log("Found :" + levelButtonNewLoaders.Count + " levels");
    }

    void UpdateLevelPrefabs(bool forced = false)
    {
        if (CreateLevels != null)
        {
            // The counter is incremented before use, so indices start at 101.
            int startLevel = 100;
            var loaders = CreateLevels.GetComponentsInChildren<LevelButtonNewLoaderUnity>();
            foreach (var loader in loaders)
            {
                startLevel++;
                loader.levelIndex = startLevel;
                loader.UpdateLevelButton();
            }
            // Cleared so the numbering runs only once.
            CreateLevels = null;
        }

        // Until the buttons are built, the cached loader list is discarded and fetched again.
        if (prefabsLoaded == false)
        {
            levelButtonNewLoaders.Clear();
        }

        if (levelButtonNewLoaders.Count == 0)
        {
            FillLevelButtonLoadersList();
        }

        if (forced || !prefabsLoaded)
        {
            foreach (var levelButtonNewLoader in levelButtonNewLoaders)
            {
                if (levelButtonNewLoader != null)
                {
                    if (levelButtonPrefab != null)
                    {
                        if(levelButtonNewLoader.levelButton != null)
                        {
                            // The old button is destroyed immediately so that rebuilding in edit
                            // mode does not leave duplicates.
                            NGUITools.DestroyImmediate(levelButtonNewLoader.levelButton.gameObject);
                        }
                        levelButtonNewLoader.levelButton = NGUITools.AddChild(levelButtonNewLoader.gameObject, levelButtonPrefab.gameObject).GetComponent<LevelButtonNewUnity>();
                        // Placed one unit toward negative z relative to its loader.
                        levelButtonNewLoader.levelButton.transform.localPosition = new Vector3(0, 0, -1f);

                        levelButtonNewLoader.UpdateLevelButton();
                    }
                }
                else
                {
                    Debug.Log("Found null levelButtonNewLoader");
                }
            }

            prefabsLoaded = true;
        }
    }

    public float GetCurrentMapWidth()
    {
        return relativeWidgetBounds.size.x * resizeKoef;
    }

    public float GetCurrentMapXOffset()
    {
        return relativeWidgetBounds.center.x * resizeKoef;
    }

    public float GetCurrentMapYOffset()
    {
        return relativeWidgetBounds.center.y * resizeKoef;
    }

    public float GetCurrentMapHeight()
    {
        return relativeWidgetBounds.size.y * resizeKoef;
    }

    bool pressed = false;

    public void OnMouseDown()
    {
        if (scrollTo == null && !IngamePopup.PopupsShown())
        {
            // A press that starts over a GUI element becomes neither a drag nor a map click.
            pressed = ! GuiBase.IsOnGuiElement(Input.mousePosition);

            prevPos = Input.mousePosition;
            startPos = Input.mousePosition;
            // Grabbing the map stops any inertia.
            velocity = Vector2.zero;
            scrollTo = null;
            pressedButton = null;

            var point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Hit-tests every 2D collider under the pointer, including the map's own; when level
            // buttons overlap, the last one returned wins.
            var colliders = Physics2D.OverlapPointAll(point);
            foreach (var coll in colliders)
            {
                var button = coll.GetComponent<LevelButtonNewUnity>();
                if (button != null)
                {
                    pressedButton = button;
                }
            }
        }
    }

    LevelButtonNewUnity pressedButton = null;
    Vector3 prevPos;

    Vector3 startPos;

    Vector2? scrollTo = null;

    Vector2 scrollToDirection;

    void LateUpdate()
    {
        if (pressed && scrollTo == null)
        {
		    // A click is a release over the pressed button with travel of at most 5% of the screen
		    // width, for example 96 px on a 1920-wide screen; anything farther counts as a drag.
		    if (pressed && !Input.GetMouseButton(0) && pressedButton != null && Vector2.Distance(startPos, Input.mousePosition) <= Screen.width * 0.05f)
			{
                if(WorldMapLogic.GetInstance().scrollToLevelOnClick)
				{
					ScrollToObject(pressedButton.gameObject);
				}

                if(pressedButton.currentLevel == null)
                {
                    Debug.LogError("Null level: "+pressedButton.levelIndex);
                    pressed = false;
                    return;
                }
				GuiBase.ShowDifficultySelectorOrLoadLevel(pressedButton.currentLevel);
                pressed = false;
				return;
            }
            
            // A release that is not a click ends the drag, and the last velocity is kept for
            // inertia in Update.
            if (Input.GetMouseButton(0) == false)
			{
				pressed = false;
				return;
			}

           // Previous minus current, so the camera moves opposite to the pointer and the map
           // follows it.
           Vector3 deltaMouse =  prevPos - Input.mousePosition;
            prevPos = Input.mousePosition;

            Vector2 forceDelta = deltaMouse;
            // Converts pixels to world units, since the screen height spans 2·orthographicSize;
            // size 5 on a 1000 px tall screen makes 100 px one unit.
            Vector2 deltaTrans = forceDelta / Screen.height * Camera.main.orthographicSize * 2f;

            ScrollCameraBy(deltaTrans);

            // Counts consecutive frames with almost no movement.
            if(deltaTrans.sqrMagnitude < 0.0001f)
            {
                zeroCount++;
            }
            else
            {
                zeroCount = 0;
            }
            // One or two still frames keep the previous velocity, so a brief pause before release
            // still flings; from the third frame on, the velocity follows the near-zero movement.
            if(zeroCount == 0 || zeroCount > 2)
            {
                velocity = deltaTrans / Time.deltaTime;
            }
        }
    }

    private void ScrollCameraBy(Vector2 offset)
    {
        var posAbs = GetCurrentPosAbsolute() + offset;
        SetScrollAbsolute(posAbs);
    }

    Vector2 velocity = new Vector2();
    /// <summary>
    /// The camera position, reduced to x and y.
    /// </summary>
    Vector2 GetCurrentPosAbsolute()
    {
        return Camera.main.transform.position;
    }

    int zeroCount = 0;

    public void SetScrollAbsolute(Vector2 pos, bool updateScrollBars = true)
    {
        SetScrollAbsolute(pos.x, pos.y, updateScrollBars);
    }

    /// <summary>
    /// A null axis keeps the camera's current coordinate unclamped, though the mode and NaN rules
    /// below still apply.
    /// </summary>
    public void SetScrollAbsolute(float?posx, float? posy, bool updateScrollBars = true)
    {
        bool inverseX = false;
        bool inverseY = false;

        float MaxScrollX = MaxScrollPos.x;
        float MinScrollX = MinScrollPos.x;

        float MinScrollY = MinScrollPos.y;
        float MaxScrollY = MaxScrollPos.y;

        // When the view is larger than the map, max falls below min; the limits are swapped so
        // Clamp stays valid, and the axis is flagged.
        if (MaxScrollX < MinScrollX)
        {
            MaxScrollX = MinScrollX;
            MinScrollX = MaxScrollPos.x;
            inverseX = true;
        }
        if (MaxScrollY < MinScrollY)
        {
            MaxScrollY = MinScrollY;
            MinScrollY = MaxScrollPos.y;
            inverseY = true;
        }

        var newCameraX = posx.HasValue ? Mathf.Clamp(posx.Value, MinScrollX, MaxScrollX) : Camera.main.transform.position.x;
        var newCameraY = posy.HasValue ? Mathf.Clamp(posy.Value, MinScrollY, MaxScrollY) : Camera.main.transform.position.y;

        var oldCenterX = 0f;
        var oldCenterY = 0f;

        var bounds = combinedBounds;
        oldCenterX = bounds.center.x;
        oldCenterY = bounds.center.y;

        // Vertical maps pin x to the map centre, and horizontal maps pin y.
        if (mapScrollType == MapScrollType.Vertical)
        {
            newCameraX = oldCenterX;
        }

        if (mapScrollType == MapScrollType.Horizontal)
        {
            newCameraY = oldCenterY;
        }

        // The zoomable modes centre only an axis on which the whole map fits inside the view.
        if(mapScrollType == MapScrollType.BothVertical || mapScrollType == MapScrollType.Both)
        {
            if(inverseX)
            {
                newCameraX = oldCenterX;
            }
            if(inverseY)
            {
                newCameraY = oldCenterY;
            }
        }

        // NaN coordinates fall back to 0 instead of reaching the camera.
        if (float.IsNaN(newCameraY))
            newCameraY = 0;

        if (float.IsNaN(newCameraX))
            newCameraX = 0;
        
        // The Vector2 converts to a Vector3 with z equal to 0, so the camera's z is set to 0.
        Camera.main.transform.position = new Vector2(newCameraX, newCameraY);

        if (updateScrollBars && WorldMapLogic.GetInstance() != null)
        {
			// ignoreCallbacks is raised only while the scroll bar values are written, then lowered
			// again.
			WorldMapLogic.GetInstance().ignoreCallbacks = true;

			Vector2 scrollPercent = GetScrollPercent();

			WorldMapLogic.SetHorizontalScrollValue(scrollPercent.x);
			WorldMapLogic.SetVerticalScrollValue(1f - scrollPercent.y);	//Да, баг в нгуи или я что-то не так делаю. Тут устанавливается значение локальное для скроллбаров.

			WorldMapLogic.GetInstance().ignoreCallbacks = false;
		}
    }

    /// <summary>
    /// The furthest camera centre that keeps the view inside the map; with the map spanning x 0–20
    /// and a view 8 wide, min is 4 and max is 16, while a view 30 wide gives min 15 and max 5.
    /// </summary>
    Vector2 MaxScrollPos
    {
        get
        {
            return new Vector2(combinedBounds.max.x - GetCameraWidth() / 2f, combinedBounds.max.y - GetCameraHeight() / 2f);
        }
    }

    float GetCameraWidth()
    {
        // orthographicSize is half the view height, so the width is that height times the screen
        // aspect; size 5 at 1920×1080 gives about 17.8.
        return 2f * Camera.main.orthographicSize * Screen.width / Screen.height;
    }

    /// <summary>
    /// Mirror of MaxScrollPos, measured inward from the minimum edges.
    /// </summary>
    Vector2 MinScrollPos
    {
        get
		{
            return new Vector2(combinedBounds.min.x + GetCameraWidth() / 2f, combinedBounds.min.y + GetCameraHeight() / 2f);
		}
	}

    public void SetScrollPercent(float? x, float? y, bool updateScrollBars = true)
    {
		Vector2 minPos = MinScrollPos;
        Vector2 maxPos = MaxScrollPos;

		// Mathf.Lerp clamps t to 0–1, so 0 maps to the minimum position and 1 to the maximum; null
		// passes through and keeps that axis.
		float? newPosx = x.HasValue ? Mathf.Lerp(minPos.x, maxPos.x, x.Value) : (float?)null;
		float? newPosy = y.HasValue ? Mathf.Lerp(minPos.y, maxPos.y, y.Value) : (float?)null;

		SetScrollAbsolute(newPosx, newPosy, updateScrollBars);
    }

    public Vector2 GetScrollPercent()
    {
        Vector2 minPos = MinScrollPos;
        Vector2 maxPos = MaxScrollPos;
        Vector2 currentPos = GetCurrentPosAbsolute();
        // This returns 0–1 between the min and max positions. When the map equals the view on an
        // axis, the divisor is zero and that axis reads 0.
        return new Vector2(maxPos.x != minPos.x ? (currentPos.x - minPos.x) / (maxPos.x - minPos.x) : 0, maxPos.y != minPos.y ? (currentPos.y - minPos.y) / (maxPos.y - minPos.y) : 0);
    }

    public Vector2 GetScreenSizePercent()
    {
        // Fraction of the map visible on each axis; a view 8 wide on a map 20 wide gives 0.4.
        return new Vector2(GetCameraWidth() / combinedBounds.size.x, GetCameraHeight() / combinedBounds.size.y);
    }

    float GetCameraHeight()
    {
        return Camera.main.orthographicSize * 2f;
    }

    public void ScrollToObject(GameObject target)
    {
        Vector2 pos = target.transform.position;
    
        Vector2 countedPos = new Vector2(Mathf.Clamp(pos.x, MinScrollPos.x, MaxScrollPos.x), Mathf.Clamp(pos.y, MinScrollPos.y, MaxScrollPos.y));
        // SetScrollAbsolute keeps the camera on the map's centre across a vertical map, along a
        // horizontal one and where a zoomed map is smaller than the view, so the target is there too.
        bool zoomed = mapScrollType == MapScrollType.Both || mapScrollType == MapScrollType.BothVertical;
        if (mapScrollType == MapScrollType.Vertical || zoomed && MaxScrollPos.x < MinScrollPos.x)
        {
            countedPos.x = combinedBounds.center.x;
        }
        if (mapScrollType == MapScrollType.Horizontal || zoomed && MaxScrollPos.y < MinScrollPos.y)
        {
            countedPos.y = combinedBounds.center.y;
        }

        Vector2 currentPos = GetCurrentPosAbsolute();
        var delta = countedPos - currentPos;
        // Only a move of more than 0.0001 units starts an animated scroll, and its direction is
        // stored so Update can detect overshoot.
        if (delta.magnitude > 0.0001f)
        {
            scrollTo = countedPos;
            scrollToDirection = delta;
        }
    }

    internal Bounds combinedBounds;
	public UnityEngine.Sprite LevelMapDone;
	public UnityEngine.Sprite RedMapDot;
	public UnityEngine.Sprite LevelMapLocked;
	public UnityEngine.Sprite LevelMapCurrent;
	public UnityEngine.Sprite LevelMapRequirements;
	public UnityEngine.Sprite BlueMapDot;
	public UnityEngine.Sprite StarMap0;
	public UnityEngine.Sprite StarMap1;
	public UnityEngine.Sprite StarMap2;
	public UnityEngine.Sprite StarMap3;

	public void Resize()
    {
        // Sizes the camera from combinedBounds, so SetBounds must already have run.
        switch(mapScrollType)
        {
            case MapScrollType.Vertical:
                float w = combinedBounds.size.x;
                // Fits the map width to the screen, with the aspect capped at MaxRatio; a width of
                // 20 at 16:9 gives size ≈5.6 with MaxRatio 2, or 10 with MaxRatio 1, where the
                // view is then wider than the map.
                float aspectRatio = Math.Min(MaxRatio, (float)Screen.width / (float)Screen.height);
                float halfW = w / 2f / aspectRatio;

				Camera.main.orthographicSize = halfW;
                break;
            case MapScrollType.Horizontal:
                float h = combinedBounds.size.y;
                // Fits the map height to the screen.
                float halfH = h / 2f;

				Camera.main.orthographicSize = halfH;
				break;
            case MapScrollType.Both:
                float zoomH = combinedBounds.size.y;
				float halfZoomH = zoomH / 2f;

				// The zoomed size is halfZoomH / defaultScrollZoom · cameraScale, kept at least 1
				// by the Max and at most the full-height fit; height 40 with zoom 2 gives 10 at
				// scale 1 and 20 at scale 2.
				Camera.main.orthographicSize = Mathf.Min(halfZoomH, Mathf.Max(0, 1, halfZoomH / defaultScrollZoom * cameraScale));
                break;
			case MapScrollType.BothVertical:
                float bvw = combinedBounds.size.x;
                float bvaspectRatio = Math.Min(MaxRatio, (float)Screen.width / (float)Screen.height);
                float bvhalfW = bvw / 2f / bvaspectRatio;
				// Applies the same zoom rule to the width-fitted size used by the vertical mode.
				Camera.main.orthographicSize = Mathf.Min(bvhalfW, Mathf.Max(0, 1, bvhalfW / defaultScrollZoom * cameraScale));
				break;
		}
    }

}
