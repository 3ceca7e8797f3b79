/*
 * Asset holding one color configuration; ColorizeUtils reads its rgbColor, contrast and bgColor.
 */
using UnityEngine;

[System.Serializable]
public class ColorizeColor : ScriptableObject {

	public string id;
	public float h;
	public float s;
	public float l;
	
	public float contrast;

	public Color bgColor;
	
	public Color rgbColor;
}
