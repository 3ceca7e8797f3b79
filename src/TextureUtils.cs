/*
 * Renders materials into textures on the GPU and reads them back to the CPU. Render targets are
 * first cleared by blitting a shared static texture: either fully transparent white, or a caller
 * color written into a second static texture on each call. The mix methods blit two materials into
 * temporary targets of the first material's main-texture size, then combine them with a third
 * material into a new RenderTexture. The 2D variants and GenerateTexturesFromMaterial read a
 * RenderTexture into a new ARGB32 Texture2D and destroy the render target. Returned textures are
 * new objects owned by the caller.
 */
using UnityEngine;

public class TextureUtils
{
    #region TEXTURE UTILS
    private static Texture2D whiteTexture;
    private static Texture2D backgroundTexture;

    /// <summary>
    /// Both statics are copies of Unity's built-in white texture, so the built-in one is never
    /// modified. whiteTexture is then set to white with zero alpha.
    /// </summary>
    static TextureUtils()
    {
        whiteTexture = MonoBehaviour.Instantiate(Texture2D.whiteTexture);

        for (int i = 0; i < whiteTexture.width; i++)
        {
            for (int j = 0; j < whiteTexture.height; j++)
            {
                whiteTexture.SetPixel(i, j, new Color(1, 1, 1, 0));
            }
        }
        // Apply(false) uploads the pixel edits to the GPU without generating mipmaps; without it
        // the blit would still see opaque white.
        whiteTexture.Apply(false);

        backgroundTexture = MonoBehaviour.Instantiate(Texture2D.whiteTexture);
    }

    private static RenderTexture CleanRenderTexture(RenderTexture texture)
    {
        Graphics.Blit(whiteTexture, texture);
        return texture;
    }

    /// <summary>
    /// Overwrites the shared backgroundTexture with backgroundColor on every call and stretches it
    /// over the target, so the target ends up filled with that color.
    /// </summary>
    private static RenderTexture CleanRenderTexture(RenderTexture texture, Color backgroundColor)
    {
        for (int i = 0; i < backgroundTexture.width; i++)
        {
            for (int j = 0; j < backgroundTexture.height; j++)
            {
                backgroundTexture.SetPixel(i, j, backgroundColor);
            }
        }
        backgroundTexture.Apply(false);
        Graphics.Blit(backgroundTexture, texture);
        return texture;
    }
    #endregion TEXTURE UTILS

    #region MIXTURETEXTURE UTILS

    /// <summary>
    /// Mixes the texture more optimize, we can see issues with how works BlendFactor in this method.  
    /// </summary>
    public static Texture2D MixTexturesIn2DTexture(Material Material1, Material Material2, Shader FinalOperationMat, Vector2 offset, Vector2 scale)
    {
        RenderTexture tempFinalTexture = MixTexturesInRenderTexture(Material1, Material2, FinalOperationMat, offset, scale);
        Texture2D texture = new Texture2D(tempFinalTexture.width, tempFinalTexture.height, TextureFormat.ARGB32, false);
        // ReadPixels copies from RenderTexture.active, so the result is made active only for the
        // read and reset to null afterwards.
        RenderTexture.active = tempFinalTexture;
        texture.ReadPixels(new Rect(0, 0, tempFinalTexture.width, tempFinalTexture.height), 0, 0, false);
        RenderTexture.active = null;
        texture.Apply();

        // Application.isEditor is true in the editor whether or not it is playing, so
        // DestroyImmediate is used there. At runtime Destroy defers removal to the end of the
        // frame.
        if (Application.isEditor)
        {
            MonoBehaviour.DestroyImmediate(tempFinalTexture);
        }
        else
        {
            MonoBehaviour.Destroy(tempFinalTexture);
        }
        return texture;
    }

    /// <summary>
    /// Mixes the texture more optimize 
    /// </summary>
    public static Texture2D MixTexturesIn2DTexture(Material Material1, Material Material2, Material FinalOperationMat)
    {
        RenderTexture tempFinalTexture = MixTexturesInRenderTexture(Material1, Material2, FinalOperationMat);
        Texture2D texture = new Texture2D(tempFinalTexture.width, tempFinalTexture.height, TextureFormat.ARGB32, false);
        RenderTexture.active = tempFinalTexture;
        texture.ReadPixels(new Rect(0, 0, tempFinalTexture.width, tempFinalTexture.height), 0, 0, false);
        RenderTexture.active = null;
        texture.Apply();

        if (Application.isEditor)
        {
            MonoBehaviour.DestroyImmediate(tempFinalTexture);
        }
        else
        {
            MonoBehaviour.Destroy(tempFinalTexture);
        }
        return texture;
    }

    /// <summary>
    /// Mixes the texture more optimize, we can see issues with how works BlendFactor in this method.  
    /// </summary>
    public static RenderTexture MixTexturesInRenderTexture(Material Material1, Material Material2, Shader FinalOperationMat, Vector2 offset, Vector2 scale)
    {
        // Every intermediate and the result take their size from Material1's main texture; the
        // blit scales Material2's output into that size.
        int width = Material1.mainTexture.width;
        int height = Material1.mainTexture.height;

        RenderTexture texture1 = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.Default);

        // Temporary targets can come back from the pool holding old pixels, so each one is cleared
        // to transparent before the material is drawn over it.
        texture1 = CleanRenderTexture(texture1);

        Graphics.Blit(Material1.mainTexture, texture1, Material1);

        RenderTexture texture2 = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.Default);

        texture2 = CleanRenderTexture(texture2);

        Graphics.Blit(Material2.mainTexture, texture2, Material2);


        // The shader is wrapped in a fresh material that holds both intermediates, the offset and
        // the scale as _MainTex, _SecTex, _Offset and _Scale. That material is destroyed after the
        // blit.
        var finalOperationMat = new Material(FinalOperationMat);
        finalOperationMat.SetTexture("_MainTex", texture1);
        finalOperationMat.SetTexture("_SecTex", texture2);
        finalOperationMat.SetVector("_Offset", offset);
        finalOperationMat.SetVector("_Scale", scale);
        // The result is an ordinary RenderTexture, not a pooled one, so it outlives the released
        // temporaries and belongs to the caller.
        RenderTexture finalTexture = new RenderTexture(width, height, 0, RenderTextureFormat.Default);
        finalTexture = CleanRenderTexture(finalTexture);
        // Blit also binds its source as _MainTex, which here is texture1 again.
        Graphics.Blit(texture1, finalTexture, finalOperationMat);
        if (Application.isEditor)
        {
            MonoBehaviour.DestroyImmediate(finalOperationMat);
        }
        else
        {
            MonoBehaviour.Destroy(finalOperationMat);
        }
        RenderTexture.ReleaseTemporary(texture1);
        RenderTexture.ReleaseTemporary(texture2);

        return finalTexture;
    }

    /// <summary>
    /// Mixes the texture more optimize 
    /// </summary>
    public static RenderTexture MixTexturesInRenderTexture(Material Material1, Material Material2, Material FinalOperationMat)
    {
        int width = Material1.mainTexture.width;
        int height = Material1.mainTexture.height;

        RenderTexture texture1 = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.Default);

        texture1 = CleanRenderTexture(texture1);

        Graphics.Blit(Material1.mainTexture, texture1, Material1);

        RenderTexture texture2 = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.Default);

        texture2 = CleanRenderTexture(texture2);

        Graphics.Blit(Material2.mainTexture, texture2, Material2);

        // The caller's own material receives _MainTex and _SecTex directly. No copy is made, it is
        // not destroyed here, and no offset or scale is set.
        FinalOperationMat.SetTexture("_MainTex", texture1);
        FinalOperationMat.SetTexture("_SecTex", texture2);

        RenderTexture finalTexture = new RenderTexture(width, height, 0, RenderTextureFormat.Default);

        finalTexture = CleanRenderTexture(finalTexture);

        Graphics.Blit(texture1, finalTexture, FinalOperationMat);
        RenderTexture.ReleaseTemporary(texture1);
        RenderTexture.ReleaseTemporary(texture2);

        return finalTexture;
    }
    #endregion MIXTEXTURE UTILS

    #region SPRITE UTILS

    /// <summary>
    /// Change the spriteRenderTexture. Use sparingly
    /// </summary>
    public static MaterialPropertyBlock ChangeSpriteTexture(Renderer spriteRenderer, Texture2D texture, MaterialPropertyBlock block = null)
    {
        // Reusing a passed-in block avoids an allocation per call. Clear drops any other
        // properties the block held, so only _MainTex overrides the renderer's material. Pass the
        // returned block back in on the next call.
        if (block == null)
        {
            block = new MaterialPropertyBlock();
        }
        block.Clear();
        block.SetTexture("_MainTex", texture);
        spriteRenderer.SetPropertyBlock(block);
        return block;
    }

    #endregion SPRITE UTILS

    #region FINAL TEXTURE GENERATION METHODS
    public static Texture2D GenerateTexturesFromMaterial(Material Material1)
    {
        int width = Material1.mainTexture.width;
        int height = Material1.mainTexture.height;

        RenderTexture tempTexture = new RenderTexture(width, height, 0, RenderTextureFormat.ARGB32);

        tempTexture = CleanRenderTexture(tempTexture);

        // The source is the material's own main texture, drawn over the cleared target with the
        // material's shader.
        Graphics.Blit(Material1.mainTexture, tempTexture, Material1);

        Texture2D texture = new Texture2D(tempTexture.width, tempTexture.height, TextureFormat.ARGB32, false);
        RenderTexture.active = tempTexture;
        texture.ReadPixels(new Rect(0, 0, tempTexture.width, tempTexture.height), 0, 0, false);
        RenderTexture.active = null;
        texture.Apply(false);

        if (Application.isEditor)
        {
            MonoBehaviour.DestroyImmediate(tempTexture);
        }
        else
        {
            MonoBehaviour.Destroy(tempTexture);
        }

        return texture;
    }

    /// <summary>
    /// Same as the overload above, except the target is first filled with backgroundColor through
    /// the shared backgroundTexture.
    /// </summary>
    public static Texture2D GenerateTexturesFromMaterial(Material Material1, Color backgroundColor)
    {
        int width = Material1.mainTexture.width;
        int height = Material1.mainTexture.height;

        RenderTexture tempTexture = new RenderTexture(width, height, 0, RenderTextureFormat.ARGB32);

        tempTexture = CleanRenderTexture(tempTexture, backgroundColor);
        Graphics.Blit(Material1.mainTexture, tempTexture, Material1);

        Texture2D texture = new Texture2D(tempTexture.width, tempTexture.height, TextureFormat.ARGB32, false);
        RenderTexture.active = tempTexture;
        texture.ReadPixels(new Rect(0, 0, tempTexture.width, tempTexture.height), 0, 0, false);
        RenderTexture.active = null;
        texture.Apply(false);

        if (Application.isEditor)
        {
            MonoBehaviour.DestroyImmediate(tempTexture);
        }
        else
        {
            MonoBehaviour.Destroy(tempTexture);
        }

        return texture;
    }
    #endregion FINAL TEXTURE GENERATION METHODS

    /// <summary>
    /// Returns null for null input. Otherwise returns a new same-size RGBA32 texture without
    /// mipmaps, holding the source's pixels read through GetPixels32.
    /// </summary>
    public static Texture2D CopyTexture(Texture2D textureToCopy)
    {
        if (textureToCopy == null)
        {
            return null;
        }
        Texture2D newTexture2D = new Texture2D(textureToCopy.width, textureToCopy.height, TextureFormat.RGBA32, false);
        newTexture2D.SetPixels32(textureToCopy.GetPixels32());
        newTexture2D.Apply(false);
        return newTexture2D;
    }
}
