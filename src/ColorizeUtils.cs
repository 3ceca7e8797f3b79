/*
 * Moves recoloring settings between materials through five shader properties (_HSL, _BackColor,
 * _Contrast, _Pattern, _ApplyPattern). The Colorize methods only act on materials exposing _HSL;
 * when the target already has a material they clone it and copy the values in, keeping its shader,
 * otherwise they clone the given material. Each returns the new instance, or null when nothing was
 * applied.
 */
using UnityEngine;

using UnityEngine.UI;

using com.CYNORIX.GameManagerFramework;

public static class ColorizeUtils
{
	public static void SetMaterialFromToolData(Material material, ToolData toolData)
	{
		if(material == null)
		{
			UnityEngine.Debug.LogWarning("[ColorizeUtils] material == NULL");
			return;
		}
		
		if(toolData == null)
		{
			UnityEngine.Debug.LogWarning("[ColorizeUtils] toolData == NULL");
			return;
		}
		
		if(toolData.colorConfig == null)
		{
			UnityEngine.Debug.LogWarning("[ColorizeUtils] toolData.colorConfig == NULL");
			return;
		}
		
		// The config's rgbColor goes into _HSL; its h, s and l fields are not read here.
		material.SetColor("_HSL", toolData.colorConfig.rgbColor);
		material.SetFloat("_Contrast", toolData.colorConfig.contrast);

		// With a pattern, _BackColor is left as it was; without one, _Pattern keeps its old
		// texture and only the flag switches it off.
		if(toolData.pattern != null)
		{
			material.SetTexture("_Pattern", toolData.pattern);
			material.SetFloat("_ApplyPattern", 1);
		}
		else
		{
			material.SetColor("_BackColor", toolData.colorConfig.bgColor);
			material.SetFloat("_ApplyPattern", 0);
		}
	}
	
	public static Material ColorizeActionObject(ActionObject actionObject, Material material)
	{
		Material m = null;
		if(actionObject != null && material != null && IsColorableMaterial(material))
		{
			// Requires an Image on the action object; GetComponent is called again for each use.
			if(actionObject.GetComponent<Image>().material != null)
			{
				m = GameObject.Instantiate(actionObject.GetComponent<Image>().material) as Material;
				ColorizeMaterialFromMaterial(m, material);
				actionObject.GetComponent<Image>().material = m;
			}
			else
			{
				// Without an existing material the given one is cloned, so later edits to the
				// clone don't touch the shared asset.
				m = GameObject.Instantiate(material) as Material;
				actionObject.GetComponent<Image>().material = m;
			}
		}
		
		return m;
	}
	
	public static Material ColorizeSprite(SpriteRenderer spriteRenderer, Material material)
	{
		Material m = null;
		
		if(spriteRenderer != null && material != null && IsColorableMaterial(material))
		{
			if(spriteRenderer.material != null)
			{
				m = GameObject.Instantiate(spriteRenderer.material) as Material;
				ColorizeMaterialFromMaterial(m, material);
				spriteRenderer.material = m;
			}
			else
			{
				m = GameObject.Instantiate(material) as Material;
				spriteRenderer.material = m;
			}
		}
		
		return m;
	}
    public static Material ColorizeUIImage(Image image, Material material)
    {
        Material m = null;

        if (image != null && material != null && IsColorableMaterial(material))
        {
            if (image.material != null)
            {
                m = GameObject.Instantiate(image.material) as Material;
                ColorizeMaterialFromMaterial(m, material);
                image.material = m;
            }
            else
            {
                m = GameObject.Instantiate(material) as Material;
                image.material = m;
            }
        }

        return m;
    }

    public static Material ColorizeGameObject(GameObject gameObject, Material material)
    {
        Material m = null;

        // SpriteRenderer takes priority; otherwise the Image path runs, and with neither component
        // ColorizeUIImage receives null and returns null.
        SpriteRenderer sprRenderer = gameObject.GetComponent<SpriteRenderer>();

        if(sprRenderer != null)
        {
            m = ColorizeSprite(sprRenderer, material);
        }
        else
        {
            Image image = gameObject.GetComponent<Image>();

            m = ColorizeUIImage(image, material);
        }

        return m;
    }

	/// <summary>
	/// Reads all five properties into a ColorValues snapshot, the inverse of
	/// SetColorValuesInMaterial.
	/// </summary>
	public static ColorValues GetColorValuesFromMaterial(Material material)
	{
		Color hsl = material.GetColor("_HSL");
		Color back = material.GetColor("_BackColor");
		float contrast = material.GetFloat("_Contrast");

		Texture pattern = material.GetTexture("_Pattern");
		float applyPattern = material.GetFloat("_ApplyPattern");
		
		return new ColorValues(hsl, back, contrast, pattern, applyPattern);
	}
	
	public static void SetColorValuesInMaterial(ColorValues colorValues, Material material)
	{
		material.SetColor("_HSL", colorValues.hslColor);
		material.SetColor("_BackColor", colorValues.backColor);
		material.SetFloat("_Contrast", colorValues.contrast);
		// Pattern and flag are written unconditionally, so a null pattern in the values clears the
		// destination's texture.
		material.SetTexture("_Pattern", colorValues.pattern);
		material.SetFloat("_ApplyPattern", colorValues.applyPattern);
	}

	public static void SetAlphaInMaterial(float alpha, Material material)
	{
		material.SetFloat("_Alpha", alpha);
	}

	public static Material GetMaterialFromActionObject(ActionObject actionObject)
	{
		Material m = null;
		
		if(actionObject != null)
		{
			// Returns a fresh copy, so callers can edit it without changing the Image's current
			// material.
			m = GameObject.Instantiate(actionObject.GetComponent<Image>().material) as Material;
		}
		
		return m;
	}
	
	public static void ColorizeMaterialFromMaterial(Material destMaterial, Material materialToApply)
	{
		ColorValues colorValues = GetColorValuesFromMaterial(materialToApply);
		SetColorValuesInMaterial(colorValues, destMaterial);
	}

	public static bool IsColorableMaterial(Material material)
	{
		// Presence of _HSL alone marks a material as colorable; the other four properties are not
		// checked.
		return material.HasProperty("_HSL");
	}
}
