/*
 * Scales a background to cover the screen, whichever of a SpriteRenderer, a MeshRenderer and an
 * NGUI UIWidget is assigned or found on this object. OnResize runs the sprite, mesh and widget
 * resizes in that order. The sprite and mesh paths set localScale from the orthographic camera's
 * visible world size and share resizedTransform, so on one transform the mesh result overwrites
 * the sprite's. The widget path writes the widget's size from the screen and the UIRoot scaling.
 */
using UnityEngine;

/// <summary>
///  Масштабирует спри или материал или чего то еще на весь экран, 
///  учитывая при этом расширение текстуры
///  Resize background or background texture to fill screen
/// </summary>
[ExecuteInEditMode]
public class ScaleToFill : ScreenSizeListener
{
    public SpriteRenderer background;
    public MeshRenderer backgroundMesh;
    public UIWidget backgroundWidget;

    private UIRoot uiRoot;
    private Transform resizedTransform;

    private void Awake()
    {
        base.Awake();
    }

    private void Resize()
    {
        ResizeSpriteToScreen();
        ResizeMeshToScreen();
        ResizeWidgetToScreen();
    }

    protected override void OnResize()
    {
        Resize();
    }

    private void ResizeSpriteToScreen()
    {
        if(Camera.main == null)
        {
            return;
        }

        if (background == null)
        {
            background = GetComponent<SpriteRenderer>();
        }

        if (background != null)
        {
            resizedTransform = background.transform;
        }

        if (resizedTransform == null)
        {
            resizedTransform = transform;
        }

        if (background != null && background.sprite != null)
        {
            resizedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            var width = background.sprite.bounds.size.x;
            var height = background.sprite.bounds.size.y;

            var worldScreenHeight = Camera.main.orthographicSize * 2.0f;

            var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

            // Each ratio makes one side match the screen. For example, orthographicSize 5 on
            // 1920x1080 gives a 17.78 x 10 world screen, so a 10 x 10 sprite gets 1.778 and 1.
            var scaleWidth = worldScreenWidth / width;
            var scaleHeight = worldScreenHeight / height;

            // A 0/0 division gives NaN, which is replaced by 1 rather than written into the scale.
            if (float.IsNaN(scaleWidth))
            {
                scaleWidth = 1.0f;
            }

            if (float.IsNaN(scaleHeight))
            {
                scaleHeight = 1.0f;
            }

            var scaleW = scaleWidth;
            var scaleH = scaleHeight;

            // Both axes take the larger ratio, which keeps the sprite's aspect and covers the
            // screen by cropping the other side. In the example both become 1.778.
            if (scaleWidth > scaleHeight)
            {
                scaleH = scaleWidth;
            }

            if (scaleWidth < scaleHeight)
            {
                scaleW = scaleHeight;
            }


            resizedTransform.localScale = new Vector3(scaleW, scaleH, 1.0f);

        }
    }

    private void ResizeMeshToScreen()
    {
        if (Camera.main == null)
        {
            return;
        }

        if (backgroundMesh == null)
        {
            backgroundMesh = GetComponent<MeshRenderer>();

        }

        if (backgroundMesh != null)
        {
            resizedTransform = backgroundMesh.transform;
        }

        if (resizedTransform == null)
        {
            resizedTransform = transform;
        }

        if (backgroundMesh != null && backgroundMesh.sharedMaterial != null && backgroundMesh.sharedMaterial.mainTexture != null)
        {
            resizedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            var textureWidth = backgroundMesh.sharedMaterial.mainTexture.width;
            var textureHeigth = backgroundMesh.sharedMaterial.mainTexture.height;

            var textureScaleFactorW = 1.0f;
            var textureScaleFactorH = 1.0f;

            // Works from texture size, not mesh bounds, so the scale sizes a mesh one unit across.
            // The longer side gets factor 1; a 2048x1024 texture gives W 1 and H 0.5.
            if (textureWidth > textureHeigth)
            {
                textureScaleFactorH = (float)textureHeigth / (float)textureWidth;
            }
            else
            {
                textureScaleFactorW = (float)textureWidth / (float)textureHeigth;
            }

            var worldScreenHeight = Camera.main.orthographicSize * 2.0f;

            var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

            var scaleWidthTexture = worldScreenWidth / textureScaleFactorW;
            var scaleHeightTexture = worldScreenHeight / textureScaleFactorH;

            var scaleW = scaleWidthTexture;
            var scaleH = scaleHeightTexture;

            // On a 17.78 x 10 world screen the texture sizes are 17.78 and 20. The larger, 20, is
            // kept for both, then multiplied back by the factors to give 20 x 10. That keeps the
            // 2:1 aspect and covers the screen.
            if (scaleWidthTexture > scaleHeightTexture)
            {
                scaleH = scaleWidthTexture;
            }

            if (scaleWidthTexture < scaleHeightTexture)
            {
                scaleW = scaleHeightTexture;
            }

            resizedTransform.transform.localScale = new Vector3(scaleW * textureScaleFactorW, scaleH * textureScaleFactorH, 1.0f);
            
        }
    }

    private void ResizeWidgetToScreen()
    {
        if (backgroundWidget == null)
        {
            backgroundWidget = GetComponent<UIWidget>();
        }

        if (backgroundWidget != null)
        {
            if (uiRoot == null)
            {
                //Каноничная загугленная функция для получения рута
                uiRoot = NGUITools.FindInParents<UIRoot>(transform);
            }

            var scale = 1.0f;

            // Constrained and ConstrainedOnMobiles both take the smaller of screen over manual
            // size; 1920x1080 against 1280x720 gives 1.5. Other styles keep 1.
            switch (uiRoot.scalingStyle)
            {
                case UIRoot.Scaling.Flexible:
                    float manualHeight = uiRoot.minimumHeight;
                    float maximumHeight = uiRoot.maximumHeight;

                    // The root's height is the screen's, held between the minimum and the maximum,
                    // so the scale is 1 between them. Screen.height is an int but the divisor is
                    // float, so this is float division.
                    var flexScale = Screen.height / Mathf.Clamp(Screen.height, manualHeight, maximumHeight);

                    // For example, a minimum of 320, a maximum of 1536 and a 2160 px screen give
                    // 2160 / 1536 = 1.406.
                    scale = flexScale;
                    break;
                case UIRoot.Scaling.Constrained:
                    float manualWidth = uiRoot.manualWidth;
                    manualHeight = uiRoot.manualHeight;

                    var contsScale = System.Math.Min(Screen.width / manualWidth, Screen.height / manualHeight);

                    scale = contsScale;
                    break;
                case UIRoot.Scaling.ConstrainedOnMobiles:
                    manualWidth = uiRoot.manualWidth;
                    manualHeight = uiRoot.manualHeight;

                    var mobScale = System.Math.Min(Screen.width / manualWidth, Screen.height / manualHeight);

                    scale = mobScale;
                    break;
            }

            var aspect = backgroundWidget.aspectRatio;

            var scaleWidgetks = 1.0f;

            var screenA = (float)Screen.width / (float)Screen.height;

            // Free sets both sides to the screen in root units, for example 1920 / 1.5 = 1280. The
            // int casts truncate.
            switch(backgroundWidget.keepAspectRatio)
            {
                case UIWidget.AspectRatioSource.Free:
                    backgroundWidget.width = (int)(Screen.width / scale);
                    backgroundWidget.height = (int)(Screen.height / scale);
                    break;
                case UIWidget.AspectRatioSource.BasedOnWidth:
                    // Only width is written here. A widget wider than the screen is widened by
                    // aspect over screen aspect, so the height it gets from its aspect still
                    // covers the screen. For example, aspect 2 on 16:9 gives 1.125, width 1440 and
                    // height 720.
                    if (aspect > screenA)
                    {
                        scaleWidgetks = aspect / screenA;
                    }

                    backgroundWidget.width = (int) (Screen.width / scale * scaleWidgetks);
                    break;
                case UIWidget.AspectRatioSource.BasedOnHeight:
                    // The mirror case: a widget narrower than the screen has its height scaled by
                    // screen aspect over aspect, so its width covers.
                    if (aspect < screenA)
                    {
                        scaleWidgetks = screenA / aspect;
                    }

                    backgroundWidget.height = (int) (Screen.height / scale * scaleWidgetks);
                    break;
            }            
        }
    }
}
