using System.Collections.Generic;

/// <summary>
/// A package loaded by AssetLoaderManager: its assets by requested path, filled when the whole package has loaded.
/// </summary>
public class AssetPackage
{
	public Dictionary<string, AssetItem> assetDict = new Dictionary<string, AssetItem>();
	public AssetLoaderBase loader;
	public bool isFinished;
}
