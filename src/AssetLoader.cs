/*
 * Loads a queue of Resources paths one at a time and reports the results. Callers add paths while
 * the loader is IDLE. Each Update either starts Resources.LoadAsync for the next path or, once the
 * request is done, stores the asset and moves on; OnFinish receives the loaded list after the last
 * path. AssetItem pairs a path and a type with a loaded object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

#region Support_Classes
[Serializable]
public class AssetItem
{
	public string assetPath;
	public Type assetType;
	public UnityEngine.Object asset;	
	
	public AssetItem(string assetPath, Type assetType, UnityEngine.Object asset)
	{
		this.assetPath = assetPath;
		this.assetType = assetType;
		this.asset = asset;
	} 
	
	/// <summary>
	/// The finalizer only drops the reference; it does not unload the asset.
	/// </summary>
	~AssetItem()
	{
		asset = null;
	}
}
#endregion

#region AssetLoaderBase
public class AssetLoaderBase : MonoBehaviour
{
	public enum LoaderState
	{
		IDLE,
		RUNNING
	}
	/// <summary>
	/// IDLE means no request is in flight; RUNNING means _resourceRequest is being waited on.
	/// </summary>
	public LoaderState state = LoaderState.IDLE;
	
	public Type assetType;
	
	private string _id = string.Empty;
	/// <summary>
	/// Setting Id also renames the GameObject; for example, "pack" gives AssetLoader_pack.
	/// </summary>
	public string Id
	{
		get
		{
			return _id;
		}
		set
		{
			_id = value;
			this.gameObject.name = string.Format("AssetLoader_{0}",_id);
		}
	}

	public virtual void Reset()
	{
		
	}
}
#endregion
#region AssetLoader
public class AssetLoader<T> : AssetLoaderBase where T : UnityEngine.Object
{
	private ResourceRequest _resourceRequest;
	
	// Flag to stop if asset of the list is not loaded
	public bool continueOnError = false;
	/// <summary>
	/// Index of the next path to load in _requestedAssetList; it advances once per path handled.
	/// </summary>
	private int _requestPivot = 0;
	
	public List<UnityEngine.Object> _loadedAssetList = new List<UnityEngine.Object>();
	public List<string> _requestedAssetList = new List<string>();
	
	public event OnFinishDelegate OnFinish;
	public delegate void OnFinishDelegate(string assetLoaderId, List<UnityEngine.Object> assetList);
	
	public event OnErrorDelegate OnError;
	public delegate void OnErrorDelegate(string assetLoaderId, string error);
	
	public event OnProgressDelegate OnProgress;
	public delegate void OnProgressDelegate(string assetLoaderId, float progress);
	
	private void Start()
	{
		state = LoaderState.IDLE;
	}
	
	/// <summary>
	/// Clears both lists, the pivot, the pending request and the Id, which renames the object to
	/// AssetLoader_. The loader is then ready for a new package.
	/// </summary>
	public override void Reset()
	{
		ClearAssetReferences();
		ClearRequestedAssets();
		state = LoaderState.IDLE;
		_requestPivot = 0;
		Id = string.Empty;
		
		if (_resourceRequest != null)
		{
			_resourceRequest = null;
		}
	}
	
	public void ClearRequestedAssets()
	{
		_requestedAssetList.Clear();
	}
	
	public void ClearAssetReferences()
	{
		if (_loadedAssetList != null && _loadedAssetList.Count > 0)
		{
			for (int i=0; i<_loadedAssetList.Count; i++)
			{
				if (_loadedAssetList[i] != null)
				{
					_loadedAssetList[i] = null;
				}
			}
		}
		_loadedAssetList.Clear();
	}
	
	/// <summary>
	/// Paths are appended only while IDLE, so calls made during a load are ignored. assetPathList
	/// must be non-null.
	/// </summary>
	public void LoadAssetPackage(List<string> assetPathList)
	{
		if (state == LoaderState.IDLE)
		{
			for (int i=0; i< assetPathList.Count; i++)
			{
				_requestedAssetList.Add(assetPathList[i]);
			}
		}
	}
	
	private void Update()
	{
		if (state == LoaderState.IDLE)
		{
			if (_requestPivot < _requestedAssetList.Count)
			{
				_resourceRequest = Resources.LoadAsync<T>(_requestedAssetList[_requestPivot]);
				state = LoaderState.RUNNING;
			}
		}
		
		// Both states are checked in the same Update, so a request started above is polled in that
		// same frame.
		if (state == LoaderState.RUNNING)
		{
			if (_resourceRequest != null && _resourceRequest.isDone)
			{
				if (_resourceRequest.asset == null)
				{
					// A failed path is reported once. With no OnError listener, or with continueOnError
					// off, state stays RUNNING and the loader stops there.
					if (OnError != null)
					{
						OnError(Id, "[AssetLoader] Error downloading " + _requestedAssetList[_requestPivot]);
						
						if (continueOnError)
						{
							_loadedAssetList.Add(null);
							_requestPivot++;
							state = LoaderState.IDLE;
							if (_requestPivot == _requestedAssetList.Count && OnFinish != null)
							{
								OnFinish(Id, _loadedAssetList);
							}
						}
					}
					_resourceRequest = null;
				}
				else
				{
					// Assets are added in request order, so _loadedAssetList[i] belongs to
					// _requestedAssetList[i].
					_loadedAssetList.Add( _resourceRequest.asset );
					_requestPivot++;
					
					// OnFinish is raised once, when the last path loads (or, above, fails with
					// continueOnError on).
					if (_requestPivot == _requestedAssetList.Count)
					{
						if (OnFinish != null)
						{
							OnFinish(Id, _loadedAssetList);
						}
					}
					
					state = LoaderState.IDLE;
				}
			}
		}
	}
	
	// Destroy all package data related attached to the asset loader
	private void OnDestroy()
	{
		Reset();
	}
}
#endregion
