/*
 * MonoBehaviour base that caches its Transform in Awake, with a lazy fallback in CachedTransform,
 * and exposes read-only active and ready flags.
 */
using UnityEngine;



public class CustomMono : MonoBehaviour
{
    #region Properties
	
	protected Transform _transform;
	public Transform CachedTransform
	{
		get
		{
			if (_transform == null)
			{
				_transform = transform;
			}
			return _transform;
		}
	}
	
	public bool _active = true;
	public bool IsActive { get { return _active; } }
	
	protected bool _ready = true;
	public bool IsReady { get { return _ready; } }
	#endregion
	#region Methods
	/// <summary>
	/// Subclasses overriding Awake should call base so the cache is filled early.
	/// </summary>
	protected virtual void Awake()
	{
		_transform = transform;
	}
	
	#endregion
}
