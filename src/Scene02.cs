/*
 * On Init sets SFX volume to 1; pressing key mutes SFX and LayeredAudio02, then after one second
 * stops and frees SFX and loads the scene named in scene.
 */
using com.CYNORIX.GameManagerFramework;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene02 : BaseScene
{
	public KeyCode key;
	public string scene;

	public override void Init()
	{
		base.Init();
		AudioManager.Instance.SetGroupVolume(AudioGroupDefs.SFX.ToString(), 1);
	}
	
	void Update()
	{
		if (Input.GetKeyDown(key))
		{
			AudioManager.Instance.SetGroupVolume(AudioGroupDefs.SFX.ToString(), 0);
			
			AudioManager.Instance.SetGroupVolume("LayeredAudio02", 0);
			
			// Called by name, so renaming LoadNextScene breaks the delayed call.
			Invoke("LoadNextScene", 1f);
		}
	}

	public void LoadNextScene()
	{
		AudioManager.Instance.Stop(AudioGroupDefs.SFX.ToString());
		AudioManager.Instance.FreeGroupResources(AudioGroupDefs.SFX.ToString());
		SingletonGameObject<GameManager>.Instance.LoadLevel(scene);
	}
}
