/*
 * Prepares the dress-up scene by building the wardrobe scroll, then dressing the configured
 * default girl.
 */
using UnityEngine;
using UnityEngine.UI;

public class DressupInitState : SceneStateBase
{
	[RedNull] 
	public DressupSceneConfig sceneConfig;

	[RedNull]
	public DressupSetup sceneSetup;

	public override void InitState()
	{
		sceneSetup.RebuildWardrobesScroll();
		sceneSetup.SetupGirl(sceneConfig.defaultGirl);
	}
}
