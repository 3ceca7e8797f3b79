using UnityEngine;
using System.Collections;
using com.CYNORIX.GameManagerFramework;

/**
 * clase que se compone de deferentes estados de los diferentes micro juegos.
 */
public class BabyShopScene : AppScene 
{
	//Wrap up elements
	public Animator Scroll;

	private PrefabGroupConfig lista;

	/// <summary>
	/// Componente: Referencia al manejador de scroll, referencias nulas no aceptadas.
	/// </summary>
	[RedNull()]
	public BabyShopActionObjectController ScrollManager;

	public Animator scrollContent;

	public SceneSetup setupScene;

	/// <summary>
	/// Set by minigame objects; handled once in the next Update.
	/// </summary>
	public bool actionZoneFinish;

	/// <summary>
	///  Metodo Start referido a componente de Unity para cuando se dispara el script.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		ScrollManager.OnDrag += OnDragScroll;
	}

	/// <summary>
	/// Actualiza el estado actual cuando se termina una zona de accion.
	/// </summary>
	void Update()
	{
		if (actionZoneFinish)
		{
			// The flag is cleared after UpdateState, so a set made inside that call is lost.
			currentState.UpdateState ();
			actionZoneFinish = false;
		}
	}

	/// <summary>
	/// Rebuilds the scroll.
	/// </summary>
	public void RebuildScroll(string state)
	{
		lista = null;
		// The group is read now, but it is only used after the "Out" animation finishes.
		lista = setupScene.prefabGroupConfig.GetPrefabGroup(state);
		StartCoroutine( "_RebuildScroll" );

	}

	/// <summary>
	/// Rebuilds the scroll.
	/// </summary>
	public IEnumerator _RebuildScroll()
	{
		// Buttons stay off from the start of the rebuild until the entry animations finish.
		DeactivateButtons ();

		scrollContent.enabled = true;
		scrollContent.Play("Out");
		yield return StartCoroutine(scrollContent.WhilePlaying("Out", 0, 1f));
		scrollContent.enabled = false;

		// The scroll is rebuilt while hidden, between "Out" and "EntryUp".
		ScrollManager.RebuildScroll( lista.prefabList );

		StartCoroutine ("scrollEntry");
	}

	public IEnumerator scrollEntry()
	{
		scrollContent.enabled = true;
		scrollContent.Play("EntryUp");
		yield return StartCoroutine(scrollContent.WhilePlaying("EntryUp", 0, 1f));


		scrollContent.Play("EntryDemo");
		yield return StartCoroutine(scrollContent.WhilePlaying("EntryDemo", 0, 1f));


		// A short pause before the buttons come back on.
		yield return new WaitForSeconds (0.05f);

		scrollContent.enabled = false;
		ActivateButtons ();
	}

	/// <summary>
	/// Handles OnDrag action.
	/// </summary>
	/// <param name="ao">Ao.</param>
	public void OnDragScroll(ActionObject ao)
	{
		PlayAudio ("Random_1");
	}

}
