/*
 * Starts a Texture2D package load through AssetLoaderManager with the listed paths and times it
 * with TimeElapsedLog. When the load finishes, it copies the textures into textureList and then
 * clears the package.
 */
using UnityEngine;
using System.Collections.Generic;
using com.RALVETO.Debug;

public class AssetLoaderDebug : MonoBehaviour {

	public string packageId;
	public bool continueOnError = false;
	public List<string> stringList = new List<string>();
	public List<Texture2D> textureList = new List<Texture2D>();

	// Use this for initialization
	void Start () 
	{	
	}

	public void Load()
	{
		TimeElapsedLog.Start(packageId);
		AssetLoaderManager.Instance.LoadAssetPackage<Texture2D>(packageId, stringList, OnFinish, OnProgress, OnError, continueOnError);
	}

	public void OnError(string packageId, string error)
	{
		Debug.Log(string.Format("{0} ERROR {1}", packageId, error));
	}

	public void OnFinish(string packageId)
	{
		TimeElapsedLog.End(packageId);
		AssetPackage package = AssetLoaderManager.Instance.GetPackage(packageId);
		textureList.Clear();
		// The loop runs to the dictionary's count but looks entries up by stringList index, so the
		// package's keys must be the paths in stringList.
		for (int i=0; i< package.assetDict.Count; i++)
		{
			textureList.Add(package.assetDict[stringList[i]].asset as Texture2D);
		}
		AssetLoaderManager.Instance.ClearPackage(packageId);
	}

	public void OnProgress(string packageId, float progress)
	{
	}

	// Update is called once per frame
	void Update () {	
	}
}
