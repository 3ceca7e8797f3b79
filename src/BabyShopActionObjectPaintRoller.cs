using UnityEngine;
using UnityEngine.EventSystems;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// Paint roller: it leaves when the painter reports the shirt complete, not when a zone finishes.
/// </summary>
public class BabyShopActionObjectPaintRoller : ActionObjectCollision {

	/// <summary>
	/// animacion de movimiento del rodillo baby shop
	/// </summary>
	public Animator animObject;

	/// <summary>
	/// Colission de inicio de la pintura.
	/// </summary>
	public BoxCollider2D pointPainter;
	/// <summary>
	/// Pintura del rodillo.
	/// </summary>
	public TexturePainter colorizedTShirt;

	public string audioDrag;
	public string audioDrop;

	/// <summary>
	/// Se subscribe al evento Completed de la tinta
	/// </summary>
	public void Start()
	{
		// Subscribed in Start and removed in OnDestroy, so a destroyed roller is never called by
		// the painter.
		colorizedTShirt.OnCompleted += OnPaintFinish;
	}

	/// <summary>
	/// Des-Subscribe al evento del evento Completed de la tinta
	/// </summary>
	public void OnDestroy()
	{
		colorizedTShirt.OnCompleted -= OnPaintFinish;
	}

	/// <summary>
	/// Al terminar de pintar da por finalizado el slot
	/// </summary>
	public void OnPaintFinish()
	{
		ResetOnFinish ();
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
	/// Restablece el rodillo una vez que termina de pintar.
	/// </summary>
	public void ResetOnFinish()
	{
		// Calls the base Reset directly, skipping any override, and then always plays "Out".
		base.Reset();

		GetComponent<Animator> ().enabled = true;
		GetComponent<Animator> ().Play ("Out");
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
