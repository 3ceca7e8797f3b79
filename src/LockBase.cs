/*
 * Base lock overlay: Unlock and ForceUnlock hide its object, the lock methods do nothing here, and
 * taps reach the manager through DoAction via lockController, which LockController.Start assigns.
 */
using UnityEngine;

public class LockBase : CustomMono
{
	[Debug] public LockController lockController;
	
	[RedNull] public UnityEngine.UI.Image image;
	
	protected virtual void Start ()
	{

	}

	protected virtual void OnDestroy()
	{
		lockController = null;
	}
	
	public virtual void Lock()
	{
		
	}
	
	public virtual void ForceLock ()
	{
		
	}
	
	public virtual void Unlock()
	{
		gameObject.SetActive (false);
	}
	
	public virtual void ForceUnlock()
	{
		gameObject.SetActive (false);
	}
	
	public void SetSprite (Sprite s)
	{
		// A missing image logs a warning and leaves the sprite unchanged.
		if(image == null)
		{
			Debug.LogWarning(string.Format("[LockBase] sprite == NULL in {0}", gameObject.name));
			return;
		}

		image.sprite = s;
	}

	public virtual void DoAction()
	{
		if(lockController != null)
		{			
			lockController.DoAction();
		}
	}
}
