/*
 * Paints a sprite at runtime by copying pixels from a colorized copy of a source texture into a
 * separate destination texture, using a brush mask. Initialize builds the colorized source
 * (optionally cached by texture and material name), creates the destination texture and a sprite
 * over it, and loads the brush pixels. Painting needs that setup first. World positions come from
 * 2D trigger contacts with tagged point painters, are queued in LateUpdate, and are drained one
 * per frame by a coroutine started in OnEnable, painting before erasing. Each stamp maps a world
 * point to pixels, clips a brush-sized block, blends it according to the painting mode and uploads
 * it, while a timer periodically compares opaque destination pixels with the source to raise
 * OnCompleted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[RequireComponent(typeof(SpriteRenderer))]
public class TexturePainter : MonoBehaviour
{
    // Events
    public delegate void OnCompletedDelegate();
    public delegate void OnFirstPaintingDelegate();
    public delegate void OnInitPaintingDelegate();
    public delegate void OnFinishPaintingDelegate();
    public delegate void OnInitErasingDelegate();
    public delegate void OnFinishErasingDelegate();
    /// <summary>
    /// Every event is null-checked before it is raised, so having no subscribers is fine. The
    /// events are raised from trigger callbacks, from the first stamp after Initialize and from the
    /// completion check.
    /// </summary>
    public event OnCompletedDelegate OnCompleted;
    public event OnFirstPaintingDelegate OnFirstPainting;
    public event OnInitPaintingDelegate OnInitPainting;
    public event OnFinishPaintingDelegate OnFinishPainting;
    public event OnInitErasingDelegate OnInitErasing;
    public event OnFinishErasingDelegate OnFinishErasing;

    public string id;
    /// <summary>
    /// When true and the path is non-empty, Initialize replaces sourceTexture with the Resources
    /// asset. A failed load leaves null, and the source then falls back to the sprite's texture.
    /// </summary>
    public bool loadTextureFromPath;
    /// <summary>
    /// When set, colorized textures are shared under the key "textureName:materialName" and this
    /// component never destroys them. When null, each painter owns and destroys its own generated
    /// texture.
    /// </summary>
    public Texture2DCache texture2DDatabase;
    public Texture2D sourceTexture;
    public string sourceTexturePath;
    public Material colorizeMaterial;
    public Texture2D brushTexture;
    public PaintingMode paintingMode;
    /// <summary>
    /// Written to cleaned pixels and to transparent pixels during a fill, and used as the colour
    /// that erasing blends toward.
    /// </summary>
    public Color32 backgroundColor = Color.clear;
    /// <summary>
    /// Side length of the white square brush that is generated only when no brushTexture is
    /// assigned.
    /// </summary>
    public int defaultBrushSize = 64;

    [Range(0f, 1f)]
    public float brushSpeed = 1f;

    [Range(0f, 1f)]
    public float eraseBrushSpeed = 1f;
    public Texture2D eraseBrushTexture;

    public bool initializeOnStart;
    public bool paintAllOnStart;
    /// <summary>
    /// When true, re-initializing without the colorized fill keeps the pixels already painted
    /// instead of rebuilding the destination.
    /// </summary>
    public bool accumulativePainting = true;
    /// <summary>
    /// ChangeTexture uses this as its fill flag. LateUpdate also uses it to keep the PAINT
    /// completion check running when no painter is inside.
    /// </summary>
    public bool paintAllWhenChange;
    public bool cleanOnStart;
    public bool inverseX;
    public bool inverseY;
    public bool applyDefaultMaterialOnInitialize = true;
    public bool debugMode;
    public bool debugEraseColor;

    public PaintingCkeckMode paintingCheckMode;
    /// <summary>
    /// In PAINT mode completion needs ratio &gt;= this value; in ERASE mode it needs ratio &lt;=
    /// this value.
    /// </summary>
    public float totalPaintingCompletedRatio = 0.6f;
    /// <summary>
    /// Seconds between full pixel counts of the destination, so the costly count does not run every
    /// frame.
    /// </summary>
    public float timeToCheckCompletedPainting = 0.5f;
    /// <summary>
    /// Compared with Color32 alpha in the range 0..255. Pixels at or above it count as painted in
    /// both the source and the destination.
    /// </summary>
    public byte aplhaThresoldToPaintingCompleted = 100;

    public FilterMode destinationTextureFilterMode;

    [Debug]
    public Texture2D sourceTextureToApply;
    [Debug]
    public Texture2D destinationTexture;
    [Debug]
    public bool painting;
    [Debug]
    public bool erasing;
    [Debug]
    public bool completedPaintingFinished;
    [Debug]
    public int sourceTextureColorizedPixels;
    [Debug]
    public int destinationTextureColorizedPixels;
    [Debug]
    public float currentPaintingCompletedRatio;


    private SpriteRenderer spriteRenderer;
    private Material colorizeMaterialCopy;
    private Sprite newSprite;
    /// <summary>
    /// Whole-brush pixel arrays cached here, so that an unclipped stamp does not call GetPixels on
    /// the brush.
    /// </summary>
    private Color[] brushAllPixels;
    private Color[] eraseBrushAllPixels;
    private bool initialized;
    private Material defaultMaterial;
    private float currentCompletedTime;
    /// <summary>
    /// Filled in LateUpdate with one position per frame while a painter or eraser is inside;
    /// emptied by StopCurrentPainting.
    /// </summary>
    private Queue<Vector3> paintPositions = new Queue<Vector3>();
    private Queue<Vector3> erasePositions = new Queue<Vector3>();
    /// <summary>
    /// Set when a tagged collider enters and cleared when its PointPainter deactivates or leaves.
    /// While painting is set, eraser positions are not queued.
    /// </summary>
    private Transform paintingTransform;
    private Transform eraseTransform;
    /// <summary>
    /// Reset by Initialize, so OnFirstPainting fires once after each initialization.
    /// </summary>
    private bool firstPainting;
    /// <summary>
    /// Lets Initialize keep the existing brush; only ChangeBrush forces the brush pixels to reload.
    /// </summary>
    private bool brushInitialized;

    void Start()
    {
        // Hiding runs before Initialize, which never re-enables the renderer; PaintAll,
        // ShowSpriteRenderer or Activate make it visible again.
        if (cleanOnStart)
        {
            HideSpriteRenderer();
        }

        if (initializeOnStart)
        {
            Initialize(paintAllOnStart);
        }
    }

    void OnDestroy()
    {
        // A cached texture may be shared with other painters through the database, so it is
        // destroyed here only when there is no database.
        if (texture2DDatabase == null && sourceTextureToApply != null)
        {
            Destroy(sourceTextureToApply);
        }

        if (destinationTexture != null)
        {
            Destroy(destinationTexture);
        }

        if (colorizeMaterialCopy != null)
        {
            Destroy(colorizeMaterialCopy);
        }

        if (newSprite != null)
        {
            Destroy(newSprite);
        }

        if (defaultMaterial != null)
        {
            Destroy(defaultMaterial);
        }
    }

    void OnEnable()
    {
        // The drain coroutine runs only while the component is enabled. Positions already queued
        // stay in the queues until it restarts or they are cleared.
        StartCoroutine(_Paint());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    void LateUpdate()
    {
        if (debugMode)
        {
            UpdateDebugMode();
        }

        // In PAINT mode the check runs only while a painter is inside or paintAllWhenChange is
        // set. In ERASE mode it runs only while an eraser is inside.
        if ((paintingCheckMode == PaintingCkeckMode.PAINT && (painting || paintAllWhenChange)) ||
            (paintingCheckMode == PaintingCkeckMode.ERASE && erasing))
        {
            UpdateCheckPaintingCompleted();
        }

        // Only one position is queued per frame, and the painter takes precedence when both a
        // painter and an eraser are present.
        if (paintingTransform != null)
        {
            AddPaintingPosition(paintingTransform.position);
        }
        else if (eraseTransform != null)
        {
            AddErasePosition(eraseTransform.position);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The collider tag chooses the role. Subscribing to OnDeactivate lets a painter that turns
        // off while inside end the stroke without a trigger exit.
        if (other.tag == Tags.POINT_PAINTER)
        {
            paintingTransform = other.transform;
            PointPainter pointPainter = other.GetComponent<PointPainter>();
            if (pointPainter != null)
            {
                pointPainter.OnDeactivate += new PointPainter.OnDectivateDelegate(OnDeactivatePointPainter);
            }
            painting = true;
            if (OnInitPainting != null)
            {
                OnInitPainting();
            }
        }
        else if (other.tag == Tags.POINT_ERASER)
        {
            eraseTransform = other.transform;
            PointPainter pointPainter = other.GetComponent<PointPainter>();
            if (pointPainter != null)
            {
                pointPainter.OnDeactivate += new PointPainter.OnDectivateDelegate(OnDeactivatePointPainter);
            }
            erasing = true;
            if(OnInitErasing != null)
            {
                OnInitErasing();
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Exit goes through the same handler as deactivation. That handler chooses the role from
        // PointPainter.type rather than from the tag, and it also unsubscribes.
        if (other.tag == Tags.POINT_PAINTER || other.tag == Tags.POINT_ERASER)
        {
            PointPainter pointPainter = other.GetComponent<PointPainter>();
            if (pointPainter != null)
            {
                OnDeactivatePointPainter(pointPainter);
            }
        }
    }

    /////////////////////
    // PUBLIC FUNCTIONS
    /////////////////////

    public void PaintAll()
    {
        // Initialize(true) fills the destination with the whole colorized image, so everything
        // appears painted at once.
        Initialize(true);
        ShowSpriteRenderer();
    }

    public void PaintAll(Texture2D texture, Material material)
    {
        sourceTexture = texture;
        colorizeMaterial = material;
        Initialize(true);
        ShowSpriteRenderer();
    }

    public void Clean()
    {
        // Does nothing before a successful Initialize, because the destination and the counters do
        // not exist yet.
        if (!initialized)
        {
            return;
        }
        StopCurrentPainting();
        InitializePaintingCompletedChecking();
        // Pending positions are dropped and the completion counters reset before the pixels are
        // cleared, so stale stamps and ratios do not survive a clean.
        CleanDestinationTexture();
    }

    public void ChangeTexture(Texture2D texture, Material material)
    {
        sourceTexture = texture;
        colorizeMaterial = material;
        // Rebuilds the colorized source and checking state. The destination is refilled only when
        // paintAllWhenChange is set or in REPLACE_SOLID mode; otherwise accumulative painting
        // keeps the old pixels.
        Initialize(paintAllWhenChange);
    }

    public void ChangeMaterial(Material material)
    {
        colorizeMaterial = material;
        // Passes false, so with accumulativePainting the existing destination pixels stay, while
        // new stamps use the new material's colours.
        Initialize(false);
    }

    public void ChangeBrush(Texture2D brush)
    {
        brushTexture = brush;
        StopCurrentPainting();
        // Passing false forces the brush pixels to reload even though a brush was loaded before.
        // Pending positions are cleared first.
        InitializeBrush(false);
    }

    public void Initialize(bool initializeWithColorized = false)
    {
        // The renderer must be fetched first, because the source texture and material fall back to
        // the sprite's texture and the renderer's material.
        spriteRenderer = GetComponent<SpriteRenderer>();
        InitializeSourceTexture();
        InitializeColorizeMaterial();
        InitializeBrush();

        // On missing inputs it returns without setting initialized, so on a first call Activate
        // and Clean keep refusing.
        if (sourceTexture == null || brushTexture == null || colorizeMaterial == null)
        {
            Debug.LogWarning("Can not initialize " + GetType().ToString());
            return;
        }
        // The colorized source must exist before the destination is filled from it, and the
        // destination must exist before the sprite is created over it.
        InitializeSourceTextureToApply();
        InitializeDestinationTexture(initializeWithColorized);
        InitializeSpriteRenderer();
        // On first creation of a REPLACE_SOLID sprite, InitializeSpriteRenderer clears the
        // destination, so the fill is repeated here to restore the full image.
        if (initializeWithColorized && paintingMode == PaintingMode.REPLACE_SOLID)
        {
            FillDestinationTexture(sourceTextureToApply);
        }
        InitializePaintingCompletedChecking();

        initialized = true;
        // Positions queued before re-initialization are discarded so they are not stamped onto the
        // rebuilt textures.
        StopCurrentPainting();
        firstPainting = false;
    }

    public void HideSpriteRenderer()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.enabled = false;
        }
    }

    public void ShowSpriteRenderer()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.enabled = true;
        }
    }

    public void Paint(float x, float y)
    {
        PaintBase(x, y);
    }

    public void Erase(float x, float y)
    {
        PaintBase(x, y, true);
    }

    public void Activate()
    {
        if (!initialized)
        {
            Debug.LogWarning("Not initialized: " + name);
            return;
        }

        // Turning the collider off and on resets its contacts, so painters already overlapping can
        // raise OnTriggerEnter2D again.
        BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
        if (boxCollider != null)
        {
            boxCollider.enabled = false;
            boxCollider.enabled = true;
        }
        enabled = true;

        if (spriteRenderer != null)
        {
            spriteRenderer.enabled = true;
        }
    }

    public void Deactivate()
    {
        BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
        boxCollider.enabled = false;
        // Disabling the component stops LateUpdate and, through OnDisable, the drain coroutine;
        // the sprite stays visible.
        enabled = false;
    }

    /////////////////////////////
    // INITIALIZATION FUNCTIONS
    /////////////////////////////

    private void InitializeSourceTexture()
    {
        if (loadTextureFromPath && !string.IsNullOrEmpty(sourceTexturePath))
        {
            // The cast uses as, so an asset that is not a Texture2D yields null and the sprite
            // fallback below applies.
            sourceTexture = Resources.Load(sourceTexturePath) as Texture2D;
        }

        if (sourceTexture == null && spriteRenderer != null)
        {
            sourceTexture = spriteRenderer.sprite.texture;
        }
    }

    private void InitializeColorizeMaterial()
    {
        // An explicitly assigned material wins; the renderer's material is used only when none is
        // assigned.
        if (spriteRenderer == null || colorizeMaterial != null)
        {
            return;
        }
        colorizeMaterial = spriteRenderer.material;
    }

    private void InitializeBrush(bool ignoreIfInitialized = true)
    {
        if (ignoreIfInitialized && brushInitialized)
        {
            return;
        }

        if (brushTexture == null)
        {
            // Generated brush is a solid white square with full alpha, so every mode takes the
            // full source colour under it.
            brushTexture = new Texture2D(defaultBrushSize, defaultBrushSize, TextureFormat.RGBA32, false);
            Color32[] c32 = brushTexture.GetPixels32();
            for (int i = 0; i < c32.Length; i++)
            {
                c32[i] = Color.white;
            }
            brushTexture.SetPixels32(c32);
            brushTexture.Apply(false);
        }
        else if (brushTexture.format != TextureFormat.RGBA32)
        {
            // Only a warning is logged; the brush is still read and used in whatever format it
            // has.
            Debug.LogWarning("[TexturePainter] Invalid texture format in brush " + brushTexture.name);
        }

        brushAllPixels = brushTexture.GetPixels();

        if (eraseBrushTexture == null)
        {
            // Once the eraser brush is assigned here, later ChangeBrush calls keep it on the
            // earlier brush, because eraseBrushTexture is no longer null.
            eraseBrushTexture = brushTexture;
        }

        eraseBrushAllPixels = eraseBrushTexture.GetPixels();

        brushInitialized = true;
    }

    private void InitializeSourceTextureToApply()
    {
        // The previous material copy is destroyed on every re-initialization. A new copy is made
        // only when a texture is generated, so mainTexture is set on the copy and not on the
        // assigned material.
        if (colorizeMaterialCopy != null)
        {
            Destroy(colorizeMaterialCopy);
        }
        if (texture2DDatabase != null)
        {
            string textureName = sourceTexture.name;
            string materialName = colorizeMaterial.name;
            // Example: texture "Tree" with material "Red" gives the key "Tree:Red". Only names
            // form the key, so different assets with equal names share one entry.
            string newName = textureName + ":" + materialName;

            sourceTextureToApply = texture2DDatabase.Get(newName);

            // Only generate texture when not in database
            if (sourceTextureToApply == null)
            {
                colorizeMaterialCopy = Instantiate(colorizeMaterial);
                sourceTextureToApply = GenerateTexture(sourceTexture, colorizeMaterialCopy);
                texture2DDatabase.Add(newName, sourceTextureToApply);
            }
        }
        else
        {
            // Without a database this component owns the generated texture, so it destroys the old
            // one before replacing it.
            if (sourceTextureToApply != null)
            {
                Destroy(sourceTextureToApply);
            }
            colorizeMaterialCopy = Instantiate(colorizeMaterial);
            sourceTextureToApply = GenerateTexture(sourceTexture, colorizeMaterialCopy);
        }

        if (paintingCheckMode != PaintingCkeckMode.NONE)
        {
            // Counts the source pixels at or above the alpha threshold, giving the denominator for
            // the completion ratio.
            sourceTextureColorizedPixels = GetPaintedPixelsFromTexture(sourceTextureToApply, aplhaThresoldToPaintingCompleted);
        }
    }

    private Texture2D GenerateTexture(Texture2D source, Material material)
    {
        material.mainTexture = source;
        if (ColorizeUtils.IsColorableMaterial(material))
        {
            ColorValues colorValues = ColorizeUtils.GetColorValuesFromMaterial(material);
            Color backColor;
            // With a pattern, the material's back colour is used as it is; otherwise it is tinted
            // by the HSL colour. In both cases alpha is forced to 0 before generation.
            if (colorValues.HasPatternApplied())
            {
                backColor = colorValues.backColor;
            }
            else
            {
                backColor = colorValues.backColor * colorValues.hslColor;
            }
            backColor.a = 0;
            return TextureUtils.GenerateTexturesFromMaterial(material, backColor);
        }
        else
        {
            return TextureUtils.GenerateTexturesFromMaterial(material);
        }
    }

    private void InitializeDestinationTexture(bool initializeWithColorized = false)
    {
        // Returns early and keeps the accumulated paint only when no colorized fill was requested
        // and a destination already exists.
        if (!initializeWithColorized && destinationTexture != null && accumulativePainting)
        {
            return;
        }

        // Created once and reused. Its size comes from the first source, so a later source of a
        // different size makes FillDestinationTexture refuse with a warning.
        if (destinationTexture == null)
        {
            destinationTexture = new Texture2D(sourceTexture.width, sourceTexture.height, TextureFormat.RGBA32, false);
            destinationTexture.wrapMode = TextureWrapMode.Clamp;
            destinationTexture.filterMode = destinationTextureFilterMode;
        }

        // A colorized request or REPLACE_SOLID mode starts from the full colorized image; the
        // other cases start from the background colour.
        if (initializeWithColorized || paintingMode == PaintingMode.REPLACE_SOLID)
        {
            FillDestinationTexture(sourceTextureToApply);
        }
        else
        {
            CleanDestinationTexture();
        }
    }

    private void FillDestinationTexture(Texture2D textureToApply)
    {
        // Pixel arrays are copied index by index, so both textures must have identical width and
        // height.
        if (textureToApply == null ||
            destinationTexture.height != textureToApply.height ||
            destinationTexture.width != textureToApply.width)
        {
            Debug.LogWarning("[TexturePainter] Cannot fill destination texture. Wrong texture to apply");
            return;
        }

        if (destinationTexture == null)
        {
            return;
        }

        Color32[] destinationPixels = destinationTexture.GetPixels32();
        Color32[] sourcePixels = textureToApply.GetPixels32();

        for (int i = 0; i < destinationPixels.Length; i++)
        {
            destinationPixels[i] = sourcePixels[i];
            // Fully transparent source pixels become backgroundColor, so unpainted and filled
            // areas look the same.
            if (sourcePixels[i].a == 0)
            {
                destinationPixels[i] = backgroundColor;
            }
        }
        destinationTexture.SetPixels32(destinationPixels);
        destinationTexture.Apply(false);
    }

    private void CleanDestinationTexture()
    {
        if (destinationTexture == null)
        {
            return;
        }

        Color32[] destinationPixels = destinationTexture.GetPixels32();
        for (int i = 0; i < destinationPixels.Length; i++)
        {
            destinationPixels[i] = backgroundColor;
        }
        destinationTexture.SetPixels32(destinationPixels);
        destinationTexture.Apply(false);
    }

    private void InitializeSpriteRenderer()
    {
        // Created once with a centre pivot and 1 pixel per unit, so world size equals pixel size
        // times the transform scale.
        if (newSprite == null)
        {
            Rect rect = new Rect(0, 0, destinationTexture.width, destinationTexture.height);
            if (paintingMode == PaintingMode.REPLACE_SOLID)
            {
                // The Tight mesh is built while the destination still holds the filled image, so
                // its outline follows that image; the texture is cleared afterwards.
                newSprite = Sprite.Create(destinationTexture, rect, new Vector2(0.5f, 0.5f), 1, 0, SpriteMeshType.Tight);
                CleanDestinationTexture();
            }
            else
            {
                newSprite = Sprite.Create(destinationTexture, rect, new Vector2(0.5f, 0.5f), 1, 0, SpriteMeshType.FullRect);
            }
            spriteRenderer.sprite = newSprite;
        }

        // Created only once. The renderer is switched to a plain sprite material so the colours
        // baked into the destination show without being colorized again.
        if (applyDefaultMaterialOnInitialize && defaultMaterial == null)
        {
            defaultMaterial = new Material(Shader.Find("Sprites/Default"));
            spriteRenderer.material = defaultMaterial;
        }
    }

    private void StopCurrentPainting()
    {
        paintPositions.Clear();
        erasePositions.Clear();
    }

    /////////////////////////////
    // PAINTING FUNCTIONS
    /////////////////////////////

    private void PaintBase(float x, float y, bool eraseColor = false)
    {
        // Example: sprite bounds x from -2 to 2 and x = 1 give 0.75; with a source width of 256
        // that becomes ceil(192) = 192.
        Vector2 relativePosition = GetRelativePositionInSprite(x, y);
        int pixelX = Mathf.CeilToInt(relativePosition.x * sourceTexture.width);
        int pixelY = Mathf.CeilToInt(relativePosition.y * sourceTexture.height);
        if (eraseColor)
        {
            EraseBlock(pixelX, pixelY);
        }
        else
        {
            PaintBlock(pixelX, pixelY);
        }

        if (!firstPainting)
        {
            firstPainting = true;
            if (OnFirstPainting != null)
            {
                OnFirstPainting();
            }
        }
    }

    private Vector2 GetRelativePositionInSprite(float x, float y)
    {
        // The bounds are world-space and axis-aligned; despite its name, totalSize holds the max
        // corner.
        Vector3 totalSize = spriteRenderer.bounds.max;
        Vector3 totalPosition = spriteRenderer.bounds.min;

        // Points outside the bounds give values outside 0..1, and GetBlockSize clamps the
        // resulting block into the texture.
        float relativeX = (x - totalPosition.x) / (totalSize.x - totalPosition.x);
        float relativeY = (y - totalPosition.y) / (totalSize.y - totalPosition.y);

        if (inverseX)
        {
            relativeX = 1 - relativeX;
        }

        if (inverseY)
        {
            relativeY = 1 - relativeY;
        }

        Vector2 relativePosition = new Vector2(relativeX, relativeY);

        return relativePosition;
    }

    private void PaintBlock(int pixelX, int pixelY)
    {
        int minPixelX, maxPixelX, minPixelY, maxPixelY;
        int blockSizeX, blockSizeY;
        GetBlockSize(brushTexture, pixelX, pixelY, out minPixelX, out maxPixelX, out minPixelY, out maxPixelY, out blockSizeX, out blockSizeY);

        Color[] brushPixels = GetBrushPixels(brushTexture, pixelX, pixelY, blockSizeX, blockSizeY, brushAllPixels);

        // Source and destination blocks are read at the same coordinates, which relies on both
        // textures having the same size.
        Color[] sourcePixelsBlock = sourceTextureToApply.GetPixels(minPixelX, minPixelY, blockSizeX, blockSizeY);
        Color[] destinationPixelsBlock = destinationTexture.GetPixels(minPixelX, minPixelY, blockSizeX, blockSizeY);

        ApplyColorInBlock(brushPixels, sourcePixelsBlock, destinationPixelsBlock);

        destinationTexture.SetPixels(minPixelX, minPixelY, blockSizeX, blockSizeY, destinationPixelsBlock);
        // Apply uploads the whole texture on every stamp, so the cost grows with the texture size
        // rather than the brush size.
        destinationTexture.Apply(false);
    }

    private void ApplyColorInBlock(Color[] brushPixels, Color[] sourcePixelsBlock, Color[] destinationPixelsBlock)
    {
        // Any mode other than the two accumulative modes is treated as REPLACE_SOLID.
        if (paintingMode == PaintingMode.ACCUMULATIVE_SMOOTH)
        {
            ApplyColorInBlockAccumulativeSmooth(brushPixels, sourcePixelsBlock, destinationPixelsBlock);
        }
        else if (paintingMode == PaintingMode.ACCUMULATIVE_SOLID)
        {
            ApplyColorInBlockAccumulativeSolid(brushPixels, sourcePixelsBlock, destinationPixelsBlock);
        }
        else
        {
            ApplyColorInBlockReplaceSolid(brushPixels, sourcePixelsBlock, destinationPixelsBlock);
        }
    }

    private void ApplyColorInBlockAccumulativeSmooth(Color[] brushPixels, Color[] sourcePixelsBlock, Color[] destinationPixelsBlock)
    {
        for (int i = 0; i < brushPixels.Length; i++)
        {
            destinationPixelsBlock[i] = ApplyColorAccumulativeSmooth(sourcePixelsBlock[i], brushPixels[i], destinationPixelsBlock[i], brushSpeed);
        }
    }

    private void ApplyColorInBlockAccumulativeSolid(Color[] brushPixels, Color[] sourcePixelsBlock, Color[] destinationPixelsBlock)
    {
        for (int i = 0; i < brushPixels.Length; i++)
        {
            destinationPixelsBlock[i] = ApplyColorAccumulativeSolid(sourcePixelsBlock[i], brushPixels[i], destinationPixelsBlock[i]);
        }
    }

    private void ApplyColorInBlockReplaceSolid(Color[] brushPixels, Color[] sourcePixelsBlock, Color[] destinationPixelsBlock)
    {
        for (int i = 0; i < brushPixels.Length; i++)
        {
            destinationPixelsBlock[i] = ApplyColorReplaceSolid(sourcePixelsBlock[i], brushPixels[i], destinationPixelsBlock[i]);
        }
    }

    private void EraseBlock(int pixelX, int pixelY)
    {
        int minPixelX, maxPixelX, minPixelY, maxPixelY;
        int blockSizeX, blockSizeY;
        GetBlockSize(eraseBrushTexture, pixelX, pixelY, out minPixelX, out maxPixelX, out minPixelY, out maxPixelY, out blockSizeX, out blockSizeY);

        Color[] brushPixels = GetBrushPixels(eraseBrushTexture, pixelX, pixelY, blockSizeX, blockSizeY, eraseBrushAllPixels);

        Color[] destinationPixelsBlock = destinationTexture.GetPixels(minPixelX, minPixelY, blockSizeX, blockSizeY);

        if (destinationPixelsBlock != null && destinationPixelsBlock.Length > 0)
        {
            for (int i = 0; i < brushPixels.Length; i++)
            {
                Color brushPixel = brushPixels[i];
                Color destPixel = destinationPixelsBlock[i];
                // Erasing blends each pixel toward backgroundColor, weighted by brush alpha times
                // eraseBrushSpeed.
                destinationPixelsBlock[i] = ApplyColorReplace(backgroundColor, brushPixel, destPixel, eraseBrushSpeed);
            }
        }

        destinationTexture.SetPixels(minPixelX, minPixelY, blockSizeX, blockSizeY, destinationPixelsBlock);
        destinationTexture.Apply(false);
    }

    private void GetBlockSize(Texture2D brushTexture, int pixelX, int pixelY,
        out int minPixelX, out int maxPixelX, out int minPixelY, out int maxPixelY,
        out int blockSizeX, out int blockSizeY)
    {
        // Example: a 64-pixel brush at pixelX 10 gives min clamp(-22) = 0, max 42 and a block
        // width of 42. An odd width of 65 gives a half width of 32 and a block width of 64.
        int halfBrushSizeX = brushTexture.width / 2;
        int halfBrushSizeY = brushTexture.height / 2;
        minPixelX = Mathf.Clamp(pixelX - halfBrushSizeX, 0, sourceTexture.width);
        minPixelY = Mathf.Clamp(pixelY - halfBrushSizeY, 0, sourceTexture.height);
        maxPixelX = Mathf.Clamp(pixelX + halfBrushSizeX, 0, sourceTexture.width);
        maxPixelY = Mathf.Clamp(pixelY + halfBrushSizeY, 0, sourceTexture.height);
        blockSizeX = maxPixelX - minPixelX;
        blockSizeY = maxPixelY - minPixelY;
    }

    private Color[] GetBrushPixels(Texture2D brushTexture, int pixelX, int pixelY, int blockSizeX, int blockSizeY, Color[] brushAllPixels)
    {
        int halfBrushSizeX = brushTexture.width / 2;
        int halfBrushSizeY = brushTexture.height / 2;

        Color[] brushPixels = null;
        // An unclipped block uses the cached full brush. When clipped on the low side it takes the
        // brush's upper part; when clipped on the high side it takes the lower part starting at 0.
        if (blockSizeX != brushTexture.width || blockSizeY != brushTexture.height)
        {
            int brushBlockPosX = 0;
            if (pixelX - halfBrushSizeX < 0)
            {
                // Example: a 64-pixel brush with a 42-wide block clipped at the left starts
                // reading at column 22, so the brush stays aligned with the stamp centre.
                brushBlockPosX = brushTexture.width - blockSizeX;
            }

            int brushBlockPosY = 0;
            if (pixelY - halfBrushSizeY < 0)
            {
                brushBlockPosY = brushTexture.height - blockSizeY;
            }
            brushPixels = brushTexture.GetPixels(brushBlockPosX, brushBlockPosY, blockSizeX, blockSizeY);
        }
        else
        {
            brushPixels = brushAllPixels;
        }

        return brushPixels;
    }

    private Color ApplyColorAccumulativeSmooth(Color sourceColor, Color brushColor, Color destColor, float brushSpeed)
    {
        // The source is tinted by the brush and then alpha-blended. Example: brush alpha 1, speed
        // 0.5, opaque red source and clear destination give half red with alpha 0.5; the next
        // stamp gives alpha 0.75.
        Color brushPixel = brushColor * sourceColor;

        float brushPixelAlpha = brushPixel.a * brushSpeed;
        float oneLessBrushAlpha = 1 - brushPixelAlpha;

        Color oldDestColor = oneLessBrushAlpha * destColor;
        Color newDestColor = brushPixelAlpha * (brushPixel);

        Color resultingColor = oldDestColor + newDestColor;
        // Alpha is never allowed to drop, so smooth painting cannot make a pixel more transparent
        // than it already is.
        if (resultingColor.a < destColor.a)
        {
            resultingColor.a = destColor.a;
        }

        return resultingColor;
    }

    private Color ApplyColorReplace(Color sourceColor, Color brushColor, Color destColor, float brushSpeed)
    {
        // A linear blend from destColor toward sourceColor, weighted by the brush alpha times the
        // speed.
        float brushPixelAlpha = brushColor.a * brushSpeed;
        float oneLessBrushAlpha = 1 - brushPixelAlpha;

        Color oldDestColor = oneLessBrushAlpha * destColor;
        Color newDestColor = brushPixelAlpha * sourceColor;

        Color resultingColor = oldDestColor + newDestColor;
        return resultingColor;
    }

    private Color ApplyColorAccumulativeSolid(Color sourceColor, Color brushColor, Color destColor)
    {
        Color resultingColor;

        // Copies the source only under a nearly opaque part of the brush where the source is not
        // nearly transparent. Soft brush edges and empty source pixels leave the destination
        // unchanged.
        if (brushColor.a >= 0.95f && sourceColor.a >= 0.1f)
        {
            resultingColor = sourceColor;
        }
        else
        {
            resultingColor = destColor;
        }

        return resultingColor;
    }

    private Color ApplyColorReplaceSolid(Color sourceColor, Color brushColor, Color destColor)
    {
        Color resultingColor;

        // Unlike accumulative solid, this copies the source even where it is transparent, so
        // transparent source pixels overwrite painted ones.
        if (brushColor.a < 0.95f)
        {
            resultingColor = destColor;
        }
        else
        {
            resultingColor = sourceColor;
        }

        return resultingColor;
    }

    ///////////////////////////////////////////
    // CHECK PAINTING COMPLETED FUNCTIONS
    ///////////////////////////////////////////

    private void InitializePaintingCompletedChecking()
    {
        completedPaintingFinished = false;
        destinationTextureColorizedPixels = 0;
        currentPaintingCompletedRatio = 0;
        currentCompletedTime = 0;
    }

    private int GetPaintedPixelsFromTexture(Texture2D texture, float alphaThresold)
    {
        if (texture == null)
        {
            return 0;
        }
        Color32[] textureArray = texture.GetPixels32();
        return GetPaintedPixelsFromTextureArray(textureArray, alphaThresold);
    }

    private int GetPaintedPixelsFromTextureArray(Color32[] textureArray, float alphaThresold)
    {
        if (textureArray == null)
        {
            return 0;
        }

        int paintedPixels = 0;
        for (int i = 0; i < textureArray.Length; i++)
        {
            // The byte alpha is compared with a float threshold, so a threshold of 100 counts
            // alpha values from 100 to 255.
            if (textureArray[i].a >= alphaThresold)
            {
                paintedPixels++;
            }
        }
        return paintedPixels;
    }

    /////////////////////
    // DEBUG FUNCTIONS
    /////////////////////

    private void UpdateDebugMode()
    {
        // Paints while the left mouse button is held, at the point where a ray hits. The hit
        // object need not be this painter; any 2D collider with a Renderer passes.
        if (!Input.GetMouseButton(0))
        {
            return;
        }

        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        RaycastHit2D hit = Physics2D.Raycast(new Vector2(mousePos.x, mousePos.y), Vector2.zero);
        if (hit.transform == null)
        {
            return;
        }

        Renderer renderer = hit.transform.GetComponent<Renderer>();
        if (renderer == null)
        {
            return;
        }

        if (!debugEraseColor)
        {
            Paint(hit.point.x, hit.point.y);
        }
        else
        {
            Erase(hit.point.x, hit.point.y);
        }
    }

    private void UpdateCheckPaintingCompleted()
    {
        if (completedPaintingFinished)
        {
            return;
        }

        // The timer accumulates frame time until the interval passes, then the count runs once and
        // the timer restarts at 0.
        if (currentCompletedTime >= timeToCheckCompletedPainting)
        {
            destinationTextureColorizedPixels = GetPaintedPixelsFromTexture(destinationTexture, aplhaThresoldToPaintingCompleted);
            // Example: 1000 source pixels and 650 destination pixels give 0.65, which completes
            // PAINT mode with the default ratio of 0.6.
            currentPaintingCompletedRatio = destinationTextureColorizedPixels / (float)sourceTextureColorizedPixels;
            if (paintingCheckMode == PaintingCkeckMode.PAINT && currentPaintingCompletedRatio >= totalPaintingCompletedRatio)
            {
                completedPaintingFinished = true;
            }
            else if (paintingCheckMode == PaintingCkeckMode.ERASE && currentPaintingCompletedRatio <= totalPaintingCompletedRatio)
            {
                completedPaintingFinished = true;
            }

            // OnCompleted fires once, because completedPaintingFinished blocks further checks
            // until InitializePaintingCompletedChecking resets it.
            if (completedPaintingFinished && OnCompleted != null)
            {
                OnCompleted();
            }

            currentCompletedTime = 0;
        }
        else
        {
            currentCompletedTime = currentCompletedTime + Time.deltaTime;
        }
    }

    private void AddPaintingPosition(Vector3 pos)
    {
        paintPositions.Enqueue(pos);
    }

    private void AddErasePosition(Vector3 pos)
    {
        erasePositions.Enqueue(pos);
    }

    private void OnDeactivatePointPainter(PointPainter pointPainter)
    {
        // The PointPainter's type, not its tag, decides which stroke ends. Each call removes one
        // subscription, matching the one added on enter.
        if (pointPainter.type == PointPainterType.PAINTER)
        {
            paintingTransform = null;
            painting = false;
            if (OnFinishPainting != null)
            {
                OnFinishPainting();
            }
        }
        else if (pointPainter.type == PointPainterType.ERASER)
        {
            eraseTransform = null;
            erasing = false;
            if (OnFinishErasing != null)
            {
                OnFinishErasing();
            }
        }
        pointPainter.OnDeactivate -= new PointPainter.OnDectivateDelegate(OnDeactivatePointPainter);
    }

    private IEnumerator _Paint()
    {
        while (true)
        {
            // One stamp per frame. Paint positions are drained fully before any queued erase
            // position is used.
            if (paintPositions.Count > 0)
            {
                Vector3 pos = paintPositions.Dequeue();
                Paint(pos.x, pos.y);
            }
            else if (erasePositions.Count > 0)
            {
                Vector3 pos = erasePositions.Dequeue();
                Erase(pos.x, pos.y);
            }
            yield return null;
        }
    }
}
