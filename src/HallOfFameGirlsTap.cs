using UnityEngine;

/// <summary>
/// Mantiene la animacion de la tarea en el hall of Fame
/// </summary>
public class HallOfFameGirlsTap : ActionObjectTap 
{
	public string animState;
	protected override void DoTap ()
	{
		base.DoTap();
		// Needs an Animator on the same object; animState names the state to play.
		this.GetComponent<Animator>().Play(animState);
	}
}
