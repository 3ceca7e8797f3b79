using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// Needle tool: it is retired only once every zone in zones is finished.
/// </summary>
public class BabyShopActionObjectNeedle : ActionObjectCollision {


	public List<ActionZone> zones;

	/// <summary>
	/// Evento de drag actual
	/// </summary>
	private PointerEventData dragPointer;

	/// <summary>
	/// Drag de zona de punto actual.
	/// </summary>
	private ActionZoneDrag _currentActionZoneDrag;

	//Animacion de la aguja
	public Animator needleAnim;

	public string audioDrag;
	public string audioDrop;

	/// <summary>
	/// Guarda la zona de drag con la que colisiona el objeto.
	/// </summary>
	protected override void OnTriggerEnter2D(Collider2D collider)
	{
		base.OnTriggerEnter2D( collider );

		// A collider without ActionZoneDrag sets this to null, so only the latest entered zone
		// counts.
		_currentActionZoneDrag = collider.gameObject.GetComponent<ActionZoneDrag>();
	}

	/// <summary>
	/// Al salir de la colision se olvida la zona de drag actual.
	/// </summary>
	/// <param name="collider">Collider.</param>
	protected override void OnTriggerExit2D(Collider2D collider)
	{
		base.OnTriggerExit2D( collider );

		// Any exit clears the zone, even leaving a collider that was not the stored one.
		_currentActionZoneDrag = null;
	}
	/// <summary>
	/// Reenvia el evento de drag a _currentActionZoneDrag
	/// si existe una zona actual.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	protected override void OnDragHandler(PointerEventData eventData)
	{
		base.OnDragHandler(eventData);

		if (_currentActionZoneDrag != null) {
			// SendMessage with DontRequireReceiver lets zones without an OnDragHandler method
			// ignore the drag quietly.
			_currentActionZoneDrag.SendMessage ("OnDragHandler", eventData,SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Hace que el objeto regrese su posicion original, genrealo envento Rease de de ActionObject
	/// </summary>
	public override void Reset()
	{
		base.Reset();

		// The tool goes back to its place on every reset, but plays "Out" and leaves only when all
		// zones are done.
		if (checkZones ()) {
			GetComponent<Animator> ().enabled = true;
			GetComponent<Animator> ().Play ("Out");
		}
	}

	/// <summary>
	/// Hace que el objeto regrese su posicion original, genrealo envento Rease de de ActionObject
	/// </summary>
	public void comeBackReset()
	{
		// Goes through OnMouseUp so the base class runs its usual release and return.
		OnMouseUp ();
	}

	/// <summary>
	/// Checkes the zones.
	/// </summary>
	/// <returns><c>true</c>, if zones was checked, <c>false</c> otherwise.</returns>
	public bool checkZones()
	{
		// An empty zones list returns true, so the tool leaves on its first reset.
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
