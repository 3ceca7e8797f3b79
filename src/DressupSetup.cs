/*
 * Builds the wardrobe and garment scrolls and swaps the garment set with an out-and-in animation.
 * It also holds the controllers that the action zone checks for idleness. RebuildWardrobesScroll
 * fills the wardrobe scroll, selects the default wardrobe and loads its garments. The animated
 * rebuild turns the current scene's buttons off, slides the garment scroll out, rebuilds it, waits
 * a frame, slides it back in and restores the buttons.
 */
using System.Collections;
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class DressupSetup : CustomMono
{
	[RedNull]
	public DressupMainActionZone dressupMainActionZone;

	[RedNull]
	public DressupSceneConfig dressupConfig;

	[RedNull]
	public DressupActionObjectController wardrobesController;

	[RedNull]
	public DressupActionObjectController garmentsController;

	[RedNull]
	public DressupActionObjectController girlsController;

	[RedNull]
	public Animator garmentsScrollAnimator;

	const string GARMENT_DO_IN = "GarmentScrollDoIn";
	const string GARMENT_DO_OUT = "GarmentScrollDoOut";

	/// <summary>
	/// Set during _RebuildGarmentScrollAnim so that an overlapping animated rebuild is refused.
	/// </summary>
	bool _isGarmentsScrollSettingUp;

	public bool IsGarmentScrollIdle()
	{
		return garmentsController.IsIdle();
	}

	public bool IsGirlsScrollIdle()
	{
		return !dressupMainActionZone.IsGirlBeingSetup;
	}

	public void RebuildWardrobesScroll()
	{		
		wardrobesController.RebuildWardrobesScroll(dressupConfig.wardrobesConfig, dressupConfig.GetDefaultScrollWardrobeIndex());
		wardrobesController.SelectActiveWardrobe(dressupConfig.GetDefaultScrollWardrobeIndex());
		RebuildGarmentsScroll(dressupConfig.GetDefaultScrollWardrobe());
	}

	public void RebuildGarmentsScroll(WardrobeConfigStatic wardrobeConfig)
	{
		// When the garment controller is busy, the rebuild is skipped without any warning.
		if (IsGarmentScrollIdle())
		{
			garmentsController.RebuildGarmentsScroll(wardrobeConfig);
		}
	}

	public void RebuildGarmentsScrollAnim(WardrobeConfigStatic wardrobeConfig)
	{
		if (!_isGarmentsScrollSettingUp && garmentsController.IsIdle())
		{
			StartCoroutine("_RebuildGarmentScrollAnim", wardrobeConfig);
		}
	}

	IEnumerator _RebuildGarmentScrollAnim(WardrobeConfigStatic wardrobeConfig)
	{
		// With no current scene of this type, the button and audio steps are skipped but the
		// animation still plays.
		Scene scene = SingletonGameObject<GameManager>.Instance.currentScene as Scene;

		//Disabling wardrobe Buttons
		if (scene != null)
		{
			scene.DeactivateButtons();
		}

		_isGarmentsScrollSettingUp = true;

		if (garmentsScrollAnimator != null)
		{
			if (scene != null)
				scene.PlayAudio("wardrobe_out");
			garmentsScrollAnimator.Play (GARMENT_DO_OUT, 0);
			yield return StartCoroutine(garmentsScrollAnimator.WhilePlaying(GARMENT_DO_OUT, 0, 1));
		}

		// This call checks idleness again, so the garments are kept if the controller is busy at
		// this point.
		RebuildGarmentsScroll(wardrobeConfig);

		yield return new WaitForEndOfFrame();

		if (garmentsScrollAnimator != null)
		{
			if (scene != null)
				scene.PlayAudio("wardrobe_in");
			garmentsScrollAnimator.Play (GARMENT_DO_IN, 0);
			yield return StartCoroutine(garmentsScrollAnimator.WhilePlaying(GARMENT_DO_IN, 0, 1));
		}

		//Enabling wardrobe Buttons
		if (scene != null)
		{
			scene.ActivateButtons();
		}

		_isGarmentsScrollSettingUp = false;
	}

	public void SetupGirl(GirlConfigStatic girlConfig)
	{
		if (dressupMainActionZone != null && girlConfig != null)
		{
			dressupMainActionZone.SetupGirl(girlConfig);
		}
	}
}
