using UnityEngine;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// Actualizar el Game State cuando cargamos la escena del HallOfFame
/// </summary>
public class HallOfFameInitState : SceneStateBase
{	
	/// <summary>
	/// Forwards every state step to the base class unchanged.
	/// </summary>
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
