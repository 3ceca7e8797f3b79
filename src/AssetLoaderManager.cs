using System;
using System.Collections.Generic;
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// Loads packages of Resources paths, one AssetLoader child per package, and keeps each package until ClearPackage.
/// </summary>
public class AssetLoaderManager : SingletonGameObject<AssetLoaderManager>
{
	Dictionary<string, AssetPackage> _packages = new Dictionary<string, AssetPackage>();
	List<Func<bool>> _progressChecks = new List<Func<bool>>();

	public void LoadAssetPackage<T>(string packageId, List<string> paths, Action<string> onFinish, Action<string, float> onProgress, Action<string, string> onError, bool continueOnError) where T : UnityEngine.Object
	{
		// A package id already in use is replaced
		ClearPackage(packageId);

		AssetLoader<T> loader = new GameObject().AddComponent<AssetLoader<T>>();
		loader.transform.SetParent(transform);
		loader.Id = packageId;
		loader.assetType = typeof(T);
		loader.continueOnError = continueOnError;

		AssetPackage package = new AssetPackage();
		package.loader = loader;
		_packages[packageId] = package;

		// Progress is the share of paths done (loaded or failed), reported whenever it changes
		int reported = 0;
		Func<bool> checkProgress = () =>
		{
			if (package.isFinished || loader == null) return false;
			int done = loader._loadedAssetList.Count;
			if (done != reported && onProgress != null) onProgress(packageId, (float)done / paths.Count);
			reported = done;
			return true;
		};
		_progressChecks.Add(checkProgress);

		loader.OnError += (id, error) => { if (onError != null) onError(id, error); };
		loader.OnFinish += (id, assets) =>
		{
			checkProgress();
			for (int i = 0; i < assets.Count; i++)
			{
				package.assetDict[paths[i]] = new AssetItem(paths[i], typeof(T), assets[i]);
			}
			package.isFinished = true;
			if (onFinish != null) onFinish(id);
		};
		loader.LoadAssetPackage(paths);
	}

	public AssetPackage GetPackage(string packageId)
	{
		AssetPackage package;
		return _packages.TryGetValue(packageId, out package) ? package : null;
	}

	public void ClearPackage(string packageId)
	{
		AssetPackage package = GetPackage(packageId);
		if (package == null) return;

		_packages.Remove(packageId);
		package.isFinished = true;
		package.assetDict.Clear();
		// The loader drops its asset references when destroyed
		if (package.loader != null) Destroy(package.loader.gameObject);
	}

	void Update()
	{
		_progressChecks.RemoveAll(check => !check());
	}
}
