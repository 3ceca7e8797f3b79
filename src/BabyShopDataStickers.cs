using UnityEngine;

/// <summary>
/// Holds three sticker frame sprites.
/// </summary>
public class BabyShopDataStickers : AppDataBase 
{
	/// <summary>
	/// Baby sticker frame 1
	/// </summary>
	public Sprite frame1;
	/// <summary>
	/// Baby sticker frame 2
	/// </summary>
	public Sprite frame2;
	/// <summary>
	/// Baby sticker frame 3
	/// </summary>
	public Sprite frame3;
}
