using UnityEngine;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// Tape state: it shows its sprites on entry and plays the tape sound when a tape is dragged.
/// </summary>
public class BabyShopAdhesiveTapState : BabyShopStateBase 
{


	/// <summary>
	/// Sprites que se deben activar.
	/// </summary>
	public List<SpriteRenderer> spritesToActivate = new List<SpriteRenderer>();

	public BabyShopActionObjectController scrollBabyShop;

	/// <summary>
	/// Start de BabyShopAdhesiveTapState.
	/// </summary>
	protected override void Start ()
	{
		// This listener is added in Start and removed in OnDestroy.
		base.Start ();
		//Activamos el listener de actionObjectDrag
		scrollBabyShop.OnDrag += OnDragAdhesive;
	}

	/// <summary>
	/// Inits the state.
	/// </summary>
	public override void InitState ()
	{
		base.InitState ();
		for (int i = 0; i < spritesToActivate.Count; i++) {
			spritesToActivate [i].enabled = true;
		}
	}

	/// <summary>
	/// Finishs the state.
	/// </summary>
	public override void FinishState ()
	{
		// The objective is recorded before the base state finishes.
		AnalyticsManager.GetInstance().TrackObjectiveCompleted(true);
		base.FinishState ();
	}

	/// <summary>
	/// Handles the on drag action of an ActionObjectDrag.
	/// </summary>
	/// <param name="ao">Ao.</param>
	public void OnDragAdhesive(ActionObject ao)
	{
		AppScene currentScene = SingletonGameObject<GameManager>.Instance.currentScene as AppScene;
		// Only tape objects make the sound; currentScene is used without a null check.
		if (ao.type == ActionObjectType.ADHESIVETAP) {
			currentScene.PlayAudio ("Adhesive_Acummulative");
		}
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		scrollBabyShop.OnDrag -= OnDragAdhesive;
	}

}
