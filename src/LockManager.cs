/*
 * Keeps the registered LockControllers in lockList and _lockDict and routes per-lock setup, state
 * updates and tap actions to virtual hooks that derived managers fill in. Locks register
 * themselves; Initialize runs from Start when autoStart is set, or other code calls it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LockManager : CustomMono
{
	public bool autoStart = false;

	protected bool _initialized = false;
	public bool Initialized { get {return _initialized; }}

	[Debug] public List<LockController> lockList = new List<LockController>();

	protected Dictionary<LockController, string> _lockDict = new Dictionary<LockController, string>();

	protected override void Awake ()
	{
		base.Awake ();
		// Recreates both collections, dropping any entries serialized from the inspector.
		lockList = new List<LockController>();
		_lockDict = new Dictionary<LockController, string>();
	}

	protected virtual void Start()
	{
		if(autoStart)
		{
			Initialize();
		}
	}

	protected virtual void OnDestroy()
	{
		if( lockList != null )
		{
			lockList.Clear();
		}

		if( _lockDict != null )
		{
			_lockDict.Clear();
		}
	}

	public virtual void Initialize()
	{
		_initialized = true;
	}

	public virtual void RegisterLock ( LockController _lock )
	{
		// A lock that is already registered is ignored; unlike AppLockManager, this base version
		// initializes and updates a new lock at once, even before Initialize.
		if(!_lockDict.ContainsKey(_lock))
		{
			lockList.Add(_lock);
			_lockDict.Add(_lock, _lock.uniqueId);
			_lock.lockManager = this;

			InitLock(_lock);
			UpdateLock(_lock);
		}
	}

	public virtual void UnRegisterLock ( LockController _lock )
	{
		lockList.Remove(_lock);
		_lockDict.Remove(_lock);
	}

	protected virtual void InitLock(LockController _lock)
	{

	}

	protected virtual void InitAllLocks()
	{
		foreach (KeyValuePair<LockController, string> _lock in _lockDict)
		{
			InitLock(_lock.Key); 
		}
	}

	//THIS FUNCTION USED BY DERIVATES!!!
	public virtual void UpdateAllLocks()
	{
		foreach (KeyValuePair<LockController, string> _lock in _lockDict)
		{
			UpdateLock(_lock.Key);
		}
	}

	public virtual void UpdateLock ( LockController _lock ){

	}
 
	public virtual void DoAction ( LockController _lock ){

	}
}
