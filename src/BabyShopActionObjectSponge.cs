using UnityEngine;
using UnityEngine.EventSystems;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// Sponge tool whose particle methods call ParticlesController with no null check.
/// </summary>
public class BabyShopActionObjectSponge : BabyShopActionObjectTool
{
	/// <summary>
	/// Plays the particles.
	/// </summary>
	public void PLayParticles()
	{
		// This throws when no ParticlesController is attached, unlike PlayParticles in the base
		// class.
		this.GetComponent<ParticlesController>().Play();
	}
	/// <summary>
	/// Stop the particles.
	/// </summary>
	public void StopParticles()
	{
		this.GetComponent<ParticlesController>().Stop();
	}

	/// <summary>
	/// Inicia el dragueo del objeto y reproduce el audio de drag.
	/// </summary>
	/// <param name="eventData">Evento.</param>
	protected override void OnBeginDragHandler(PointerEventData eventData)
	{
		base.OnBeginDragHandler (eventData);
		PlayAudio (audioDrag);
	}

	/// <summary>
	/// Termina el dragueo del objeto y reproduce el audio de drop.
	/// </summary>
	/// <param name="eventData">Evento.</param>
	protected override void OnEndDragHandler(PointerEventData eventData)
	{
		base.OnEndDragHandler (eventData);
		PlayAudio (audioDrop);
	}

	/// <summary>
	/// Plays  sounds.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void PlayAudio(string id)
	{
		AppScene currentScene = SingletonGameObject<GameManager>.Instance.currentScene as AppScene;

		if( currentScene != null )
		{
			currentScene.PlayAudio( id );
		}
	}
}
