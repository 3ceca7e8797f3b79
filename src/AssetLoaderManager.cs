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

		PackageLoad<T> load = new PackageLoad<T>();
		load.packageId = packageId;
		load.paths = paths;
		load.package = package;
		load.loader = loader;
		load.onFinish = onFinish;
		load.onProgress = onProgress;
		load.onError = onError;
		_progressChecks.Add(load.CheckProgress);

		loader.OnError += load.HandleError;
		loader.OnFinish += load.HandleFinish;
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
		// A check that returns false is done and dropped
		int i = 0;
		while (i < _progressChecks.Count)
		{
			if (_progressChecks[i]())
			{
				i++;
			}
			else
			{
				_progressChecks.RemoveAt(i);
			}
		}
	}

	// One package being loaded: reports its progress and fills the package when its loader finishes.
	class PackageLoad<T> where T : UnityEngine.Object
	{
		public string packageId;
		public List<string> paths;
		public AssetPackage package;
		public AssetLoader<T> loader;
		public Action<string> onFinish;
		public Action<string, float> onProgress;
		public Action<string, string> onError;
		int reported = 0;

		// Progress is the share of paths done (loaded or failed), reported whenever it changes
		public bool CheckProgress()
		{
			if (package.isFinished || loader == null) return false;
			int done = loader._loadedAssetList.Count;
			if (done != reported && onProgress != null) onProgress(packageId, (float)done / paths.Count);
			reported = done;
			return true;
		}

		public void HandleError(string id, string error)
		{
			if (onError != null) onError(id, error);
		}

		public void HandleFinish(string id, List<UnityEngine.Object> assets)
		{
			CheckProgress();
			for (int i = 0; i < assets.Count; i++)
			{
				package.assetDict[paths[i]] = new AssetItem(paths[i], typeof(T), assets[i]);
			}
			package.isFinished = true;
			if (onFinish != null) onFinish(id);
		}
	}
}
