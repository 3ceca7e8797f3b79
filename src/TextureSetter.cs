/*
 * Shows textures, sprites and materials on a SpriteRenderer and reports each change through
 * OnCompleted and each clearing through OnCleaned. A texture is wrapped in a sprite that this
 * component creates and owns, and that sprite is destroyed when it is replaced or when the
 * component is destroyed. completedPaintingFinished is true after any change and false after
 * Clean.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class TextureSetter : MonoBehaviour
{

    public delegate void OnCompletedDelegate(TextureSetter textureSetter);
    public event OnCompletedDelegate OnCompleted;

    public delegate void OnCleanedDelegate(TextureSetter textureSetter);
    public event OnCleanedDelegate OnCleaned;

    public string id;
    public bool cleanOnStart = true;

    [Debug]
    public bool completedPaintingFinished = false;

    private SpriteRenderer spriteRenderer;
    private Sprite newSprite = null;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        // With cleanOnStart, any sprite assigned in the scene is removed in Awake, so nothing
        // shows until a change method runs.
        if (cleanOnStart)
            spriteRenderer.sprite = null;
    }

    void OnDestroy()
    {
        if (newSprite != null)
            Destroy(newSprite);
    }

    public void Clean()
    {
        if (spriteRenderer == null)
            return;

        spriteRenderer.sprite = null;

        Cleaned();
    }

    public void ChangeSprite(Sprite sprite, Material material)
    {
        if (spriteRenderer == null)
            return;

        // Only the sprite created by this component is destroyed; sprites passed to ChangeSprite
        // belong to the caller and are kept.
        if (newSprite != null)
            Destroy(newSprite);

        spriteRenderer.sprite = sprite;
        spriteRenderer.material = material;

        Completed();
    }

    public void ChangeTexture(Texture2D texture, Material material)
    {
        if (spriteRenderer == null)
            return;

        if (newSprite != null)
            Destroy(newSprite);

        // The rectangle covers the whole texture, and the pivot is at its center. At 1 pixel per
        // unit, a 512 by 256 texture becomes a sprite 512 by 256 world units in size.
        Rect spriteGeometry = new Rect(0, 0, texture.width, texture.height);

        newSprite = Sprite.Create(texture, spriteGeometry, new Vector2(0.5f, 0.5f), 1f);

        spriteRenderer.sprite = newSprite;
        spriteRenderer.material = material;

        Completed();
    }

    public void ChangeTexture(Texture2D texture)
    {
        if (spriteRenderer == null)
            return;

        if (newSprite != null)
            Destroy(newSprite);

        Rect spriteGeometry = new Rect(0, 0, texture.width, texture.height);

        newSprite = Sprite.Create(texture, spriteGeometry, new Vector2(0.5f, 0.5f), 1f);

        spriteRenderer.sprite = newSprite;

        Completed();
    }

    public void ChangeMaterial(Material material)
    {
        spriteRenderer.material = material;

        Completed();
    }

    public void Activate()
    {
        // Turning the collider off and then on makes it go through its enable cycle again, even
        // when it was already enabled.
        BoxCollider2D boxCollider2D = GetComponent<BoxCollider2D>();

        if (boxCollider2D != null)
        {
            boxCollider2D.enabled = false;
            boxCollider2D.enabled = true;
        }
    }

    public void Deactivate()
    {
        BoxCollider2D boxCollider2D = GetComponent<BoxCollider2D>();

        if (boxCollider2D != null)
            boxCollider2D.enabled = false;
    }

    /// <summary>
    /// Raised after every sprite, texture or material change, passing this instance so one handler
    /// can serve several setters.
    /// </summary>
    private void Completed()
    {
        completedPaintingFinished = true;

        if (OnCompleted != null)
            OnCompleted(this);
    }

    private void Cleaned()
    {
        completedPaintingFinished = false;
        if (OnCleaned != null)
            OnCleaned(this);
    }

}
