using UnityEngine;
using UnityEngine.EventSystems;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// Class used to all Tools of the BabyShop minigame.
/// </summary>
public class BabyShopActionObjectTool : ActionObjectCollision
{
	//Drop zone
	public ActionZone		zone;
	/// <summary>
	/// efect is turned off in OnMouseUp whenever efectSprite is set, so both must be assigned
	/// together.
	/// </summary>
	public Animator 		efect;

	// Para particulas
	public SpriteRenderer 	efectSprite;

	//Animation of the Tool
	public Animator 		toolAnim;

	/// <summary>
	/// The audio drag.
	/// </summary>
	public string audioDrag;
	/// <summary>
	/// The audio drop.
	/// </summary>
	public string audioDrop;

	/// <summary>
	/// Reinicia la herramienta y la retira si su zona ya esta terminada.
	/// </summary>
	public override void Reset()
	{
		base.Reset();

		// The tool retires only after its single drop zone is finished; before that it just goes
		// back to place.
		if (zone.isFinished)
		{
			StopParticles();

			GetComponent<Animator> ().enabled = true;
			GetComponent<Animator> ().Play ("Out");

			if(efectSprite != null)
			{
				efectSprite.enabled = false;
			}
		}
	}

	/// <summary>
	/// Raises the mouse up event.
	/// </summary>
	public override void OnMouseUp()
	{
		base.OnMouseUp();

		// The effect is hidden on every release, whether or not the zone is finished.
		if(efectSprite != null)
		{
			efect.enabled = false;
			efectSprite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Plays the particles.
	/// </summary>
	public void PlayParticles()
	{
		ParticlesController particles = this.GetComponent<ParticlesController>();
		// The particles component is optional, so tools without particles skip this quietly.
		if (particles != null)
		{
			particles.Play();
		}
	}
	/// <summary>
	/// Stops the particles.
	/// </summary>
	public void StopParticles()
	{
		ParticlesController particles = this.GetComponent<ParticlesController>();
		if (particles != null)
		{
			particles.Stop();
		}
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
