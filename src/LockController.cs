/*
 * Per-item lock state: on Start it links its LockBase, finds a LockManager if none is assigned and
 * registers, so the manager can set its sprite and lock or unlock it; OnDestroy unregisters. The
 * lock and unlock methods only toggle lockBase's object and the _locked flag, and DoAction hands
 * taps to the manager.
 */
using UnityEngine;
using DragonFlameDefs;
using com.CYNORIX.GameManagerFramework;

public class LockController : CustomMono
{
	public string uniqueId = string.Empty;

	[Debug] public LockManager lockManager;
	public PurchaseDefs unlockId;
	public PurchasePopupDefs unlockPopupId;
	[RedNull] public LockBase lockBase;

	/// <summary>
	/// Starts false, so isLocked reads unlocked until Lock or ForceLock runs.
	/// </summary>
	protected bool _locked;
	
	public bool isLocked { get { return _locked; }}
	
	protected virtual void Start()
	{
		if (lockBase != null)
		{
			lockBase.lockController = this;
		}

		// Falls back to any LockManager in the scene; if none exists, registration, UpdateLock and
		// DoAction all do nothing.
		if(lockManager == null) 
		{
			lockManager = FindObjectOfType<LockManager>();
		}

		RegisterLock();
	}

	protected virtual void OnDestroy()
	{
		UnRegisterLock();
		lockManager = null;
	}
	
	protected virtual bool AmIPurchased ()
	{		
		string purchaseId = PurchaseUtils.GetPurchaseId (unlockId);
		return SingletonGameObject<PaymentsManager>.Instance.IsPaymentPurchased(purchaseId);
	}

	public virtual void SetLockIds(PurchaseDefs unlockId, PurchasePopupDefs unlockPopupId)
	{
		this.unlockId = unlockId;
		this.unlockPopupId = unlockPopupId;
	}

	public virtual void RegisterLock()
	{
		if(lockManager != null)
		{
			lockManager.RegisterLock(this);
		}
	}

	public virtual void UnRegisterLock()
	{
		if (lockManager != null)
		{
			lockManager.UnRegisterLock(this);
		}
	}
	
	public virtual void Lock()
	{
		// Only activates lockBase's object and does not call lockBase.Lock, so LockAnimation's
		// lock animation is not played from here.
		if (lockBase != null) {
			lockBase.gameObject.SetActive (true);
		}
		
		_locked = true;
	}
	
	public virtual void ForceLock()
	{
		if (lockBase != null) {
			lockBase.gameObject.SetActive (true);
		}
		
		_locked = true;
	}
	
	public virtual void Unlock()
	{
		if (lockBase != null) {
			lockBase.gameObject.SetActive (false);
		}
		
		_locked = false;
	}
	
	public virtual void ForceUnlock()
	{
		if (lockBase != null) {
			lockBase.gameObject.SetActive (false);
		}
		
		_locked = false;
	}

	public virtual void UpdateLock()
	{
		if(lockManager != null)
		{
			lockManager.UpdateLock(this);
		}
	}
	
	public void SetSprite(Sprite s)
	{
		if(lockBase != null) 
		{
			lockBase.SetSprite(s);	
		}
	}
	
	public virtual void DoAction()
	{
		if(lockManager != null)
		{
			lockManager.DoAction(this);
		}
	}
}
