using UnityEngine;
using UnityEngine.EventSystems;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// A draggable card that only adds drag and drop sounds on top of the collision behaviour.
/// </summary>
public class BabyShopActionObjectCreditCard : ActionObjectCollision {


	public string audioDrag;
	public string audioDrop;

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


	public void PlayAudio(string id)
	{
		// Sounds play through the current scene; outside an AppScene the cast gives null and
		// nothing plays.
		AppScene currentScene = SingletonGameObject<GameManager>.Instance.currentScene as AppScene;

		if( currentScene != null )
		{
			currentScene.PlayAudio( id );
		}
	}
}
