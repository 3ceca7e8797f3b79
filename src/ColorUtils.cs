/*
 * Per-pixel recoloring math: ApplyColor overlays an HSL color onto a source pixel, multiplies the
 * result by a back color, stretches contrast around mid-gray and restores the source alpha;
 * ColorValues bundles those inputs plus an optional pattern.
 */
using System;
using UnityEngine;

public class ColorUtils
{
	public static Color32 ApplyColor( Color32 color, Color backColor, Color hslColor, float contrast )
	{
		Color32 outPutColor = (Color32) applyOverlay(hslColor, color);

		outPutColor =  applyMultiply(backColor, outPutColor);

		outPutColor = (Color32) applyContrast(outPutColor, contrast);

		outPutColor.a = color.a;

		return outPutColor;
	}

	public static Color applyOverlay(Color color1, Color color2)
	{
		Color res = Color.black;
		// Weighted luminance of color1 (0.3 R, 0.59 G, 0.11 B) picks the blend: dark colors use
		// doubled multiply, so 0.2 gray on 0.5 gives 0.2; light ones use the inverted screen form.
		float intensity = color1.r * 0.3f + color1.g * 0.59f + color1.b * 0.11f;
		
		if (intensity < 0.5f)
		{
			res = 2f * color1 * color2;
		}
		else
		{
			res.r = 1f - 2 * (1f - color1.r) * (1f - color2.r);
			res.g = 1f - 2 * (1f - color1.g) * (1f - color2.g);
			res.b = 1f - 2 * (1f - color1.b) * (1f - color2.b);
		}

		return res;
	}

	public static Color32 applyMultiply(Color color1, Color32 color2)
	{
		Color32 res = (Color32) Color.black;

		res = (Color32) ( color1 *color2 );

		if(color1.a == 0 || color2.a == 0)
		{
			res.a = 0;
		}

		return res;
	}

	public static Color applyContrast(Color color1, float contrast)
	{
		Color res = Color.black;

		// Scales each channel's distance from 0.5: contrast 2 turns 0.75 into 1.0 and 0.25 into
		// 0.0; alpha keeps Color.black's 1.
		res.r = ((color1.r - 0.5f) * contrast) + 0.5f;
		res.g = ((color1.g - 0.5f) * contrast) + 0.5f;
		res.b = ((color1.b - 0.5f) * contrast) + 0.5f;

		return res;
	}


	public static string Color2Hex(Color32 color)
	{
		string outputStr = string.Empty;
		
		// Two uppercase hex digits per channel, so (255, 128, 0) gives "#FF8000"; alpha is left
		// out.
		outputStr = string.Format("#{0}{1}{2}",
					                   color.r.ToString("X2"),
					          color.g.ToString("X2"),
					          color.b.ToString("X2"));

		return outputStr;
	}



	
}

[Serializable]
public class ColorValues
{
	public Color hslColor;
	public Color backColor;
	public float  contrast;
	public Texture pattern;
	public float applyPattern;
	
	public ColorValues(Color hsl, Color back, float contrast, Texture pattern, float applyPattern)
	{
		this.hslColor = hsl;
		this.backColor = back;
		this.contrast = contrast;

		this.pattern = pattern;
		this.applyPattern = applyPattern;
	}

	public bool HasPatternApplied()
	{
		// Any nonzero value, not just 1, counts as applied.
		return applyPattern != 0;
	}
}
