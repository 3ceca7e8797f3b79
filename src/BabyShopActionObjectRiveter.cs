using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// Riveter tool: it works like the needle but also stops its own animator once it leaves.
/// </summary>
public class BabyShopActionObjectRiveter : ActionObjectCollision {

	/// <summary>
	/// Historial de las 3 zonas para colocar el riveter
	/// </summary>
	public List<ActionZone> zones;

	/// <summary>
	/// Evento de drag actual
	/// </summary>
	private PointerEventData dragPointer;

	/// <summary>
	/// Drag de zona de punto actual.
	/// </summary>
	private ActionZoneDrag _currentActionZoneDrag;

	//Animacion de riveter
	public Animator riveterAnim;

	public string audioDrag;
	public string audioDrop;

	/// <summary>
	/// Guarda la zona de drag con la que colisiona el objeto.
	/// </summary>
	protected override void OnTriggerEnter2D(Collider2D collider)
	{
		base.OnTriggerEnter2D( collider );

		// Only the most recently entered collider is kept; a collider without ActionZoneDrag
		// clears it.
		_currentActionZoneDrag = collider.gameObject.GetComponent<ActionZoneDrag>();
	}

	/// <summary>
	/// Al salir de la colision se olvida la zona de drag actual.
	/// </summary>
	/// <param name="collider">Collider.</param>
	protected override void OnTriggerExit2D(Collider2D collider)
	{
		base.OnTriggerExit2D( collider );

		_currentActionZoneDrag = null;
	}

	/// <summary>
	/// Reenvia el evento de drag a _currentActionZoneDrag si existe una zona actual.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	protected override void OnDragHandler(PointerEventData eventData)
	{
		base.OnDragHandler(eventData);

		if (_currentActionZoneDrag != null) {
			// Drag events are passed on only while the riveter overlaps a drag zone.
			_currentActionZoneDrag.SendMessage ("OnDragHandler", eventData, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Reset de riveter.
	/// </summary>
	public override void Reset()
	{
		base.Reset();


		// Only leaves once every zone is finished; an empty list counts as finished.
		if (checkZones ()) {
			GetComponent<Animator> ().enabled = true;
			GetComponent<Animator> ().Play ("Out");
			// riveterAnim is stopped so its animation does not keep playing during the exit.
			riveterAnim.enabled = false;
		}
	}

	/// <summary>
	/// Hace que el objeto regrese su posicion original, genrealo envento Rease de de ActionObject
	/// </summary>
	public void comeBackReset()
	{
		OnMouseUp ();
	}

	/// <summary>
	/// Verifica las zonas de riveter.
	/// </summary>
	/// <returns><c>true</c>, if zones was checked, <c>false</c> otherwise.</returns>
	public bool checkZones()
	{
		for (int i = 0; i < zones.Count; i++)
		{

			if(!zones[i].isFinished)	
			{
				return false;
			}
		}
		return true;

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
