using UnityEngine;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// Actualizar el Game State cuando entramos al HallOfFame
/// </summary>
public class HallOfFameGameState : SceneStateBase
{
	/// <summary>
	/// Only forwards to the base state; it adds no behaviour of its own.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public override void InitState ()
	{
		base.InitState ();
	}
	
	public override void UpdateState ()
	{
		base.UpdateState ();
	}
	
	public override void FinishState ()
	{
		base.FinishState ();
	}
}
