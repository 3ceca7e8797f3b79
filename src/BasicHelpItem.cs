/*
 * Shows a help element by activating its GameObject, optionally fading it in and resetting its
 * scale, and hides it by fading out and then deactivating. At scene init it adds the fade or scale
 * component when requested and missing, registers with the scene's help manager when groupId is
 * set, and hides the object unless it is already marked as playing. Play sets isPlaying before
 * activation, and only the end of the fade-out coroutine clears it, so IsPlaying stays true while
 * the element fades away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using com.CYNORIX.GameManagerFramework;

public class BasicHelpItem : AbstractHelpItem
{
	public bool fade = true;
	public bool unscaled;
	
	[Debug]
	public bool isPlaying;

	FadeObjectInOut fadeObjectInOut;
	ResetScale resetScale;
	bool resetScaleDone;
	
	protected override void OnSceneInit(BaseScene scene)
	{
		base.OnSceneInit(scene);
		
		// getting comps
		fadeObjectInOut = GetComponent<FadeObjectInOut>();
		if(fade && fadeObjectInOut == null)
		{
			fadeObjectInOut = gameObject.AddComponent<FadeObjectInOut>();
		}
		
		resetScale = GetComponent<ResetScale>();
		if(unscaled && resetScale == null)
		{
			resetScale = gameObject.AddComponent<ResetScale>();
		}
		
		// register in helpmanager
		RegisterInHelpManager();

		// active state
		if(!isPlaying && gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		UnregisterInHelpManager();
	}
	
	public override void Play()
	{
		// Does nothing if the object is already active in the hierarchy, so repeated calls don't
		// restart the fade-in.
		if(!gameObject.activeInHierarchy)
		{
			isPlaying = true;
			
			gameObject.SetActive(true);
			
			if(fade && fadeObjectInOut != null)
			{
				fadeObjectInOut.FadeIn();
			}
			
			if(unscaled && !resetScaleDone && resetScale != null)
			{
				resetScale.Reset();
			}
		}
	}
	
	public override void Stop()
	{
		if(gameObject.activeInHierarchy && isPlaying)
		{
			StartCoroutine(_Stop());
		}
	}
	public override bool IsPlaying()
	{
		return isPlaying;
	}
		
	void RegisterInHelpManager()
	{
		Scene scene = GetScene();
		
		if(scene != null && scene.helpManager != null && !string.IsNullOrEmpty(groupId))
		{
			scene.helpManager.AddHelpItem(this);
		}
	}
	void UnregisterInHelpManager()
	{
		Scene scene = GetScene();
		
		if(scene != null && scene.helpManager != null && !string.IsNullOrEmpty(groupId))
		{
			scene.helpManager.DropHelpItem(this);
		}
	}
	
	protected virtual Scene GetScene()
	{
		if(GameManager.exists)
		{
			return GameManager.Instance.currentScene as Scene;
		}
		
		return null;
	}
	
	protected IEnumerator _Stop()
	{
		if(fade && fadeObjectInOut != null)
		{
			fadeObjectInOut.FadeOut();
			
			yield return new WaitForFixedUpdate();
			
			// Polls each frame until the fade reports done, and only then deactivates.
			while(fadeObjectInOut.IsFading())
			{
				yield return new WaitForEndOfFrame();
			}
		}
		
		if(gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
		
		isPlaying = false;
	}
}
