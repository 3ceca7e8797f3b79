using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// Card machine: the player taps a four-digit code in order, then the card swipes.
/// </summary>
public class BabyShopCreditCardController : MonoBehaviour {

	//List of credit card machine number buttons
	public List<GameObject> numbers = new List<GameObject> ();

	// Se lleva el registro de los números inmediatamente correctos
	private int correctNumbers;

	// Secuencia que se presentará ante el usuario por orden
	public List<int> sequence = new List<int> ();

	//Card and non Numbers images
	public List<Sprite> numbersImage = new List<Sprite>();
	/// <summary>
	/// Expects four digits on the screen, one for each entry of the sequence.
	/// </summary>
	public List<SpriteRenderer> screenDigits = new List<SpriteRenderer>();

	//Current Card
	public GameObject currentCreditCard;

	//Star image
	public Sprite star;

	//Variable to set if it's the first number to be pressed for the secuence.
	private bool isFirstNumber = true;

	//Particles to add on card motion
	public ParticlesController particlesCard;

	// Referencia a la escena de la cual se hace el llamado
	public BabyShopScene _scene;

	//Sounds
	public string audioCorrect;
	public string audioWrong;


	/// <summary>
	/// Inicia la secuencia
	/// </summary>
	public void StartSequence()
	{
		// Obtiene una secuencia aleatoria de 4 numeros
		GetRandomSequence();
		// State is reset after the new sequence exists and before the first button shines.
		isFirstNumber = true;
		correctNumbers = 0;

		ActivateButtons ();
		// Buttons are numbered from 1, so sequence values map to numbers[value - 1].
		ShineNumber (sequence[0]);
	}

	/// <summary>
	/// Touchs the number.
	/// </summary>
	/// <param name="number">Number.</param>
	public void touchNumber (int number)
	{
		// A wrong tap only plays a sound; progress stays where it is and nothing restarts.
		if (number == sequence [correctNumbers]) {
			PlayAudio (audioCorrect);

			ShineNumberOff (number);
			// Shows the typed digit, for example 5 uses numbersImage[4].
			screenDigits [correctNumbers].sprite = numbersImage [number - 1];

			// correctNumbers goes 0 to 3; the fourth correct tap starts the swipe instead of
			// shining another button.
			if (correctNumbers < 3) {
				correctNumbers += 1;
				ShineNumber (sequence [correctNumbers]);
			} else {
				// Started by name, so renaming Swipe breaks this without any compile error.
				StartCoroutine("Swipe");
			}
		} else {
			PlayAudio (audioWrong);
		}
	}

	/// <summary>
	/// Plays the shining out animation of the corresponding button
	/// </summary>
	/// <param name="index">Index.</param>
	public void ShineNumberOff(int index)
	{
		Animator anim = numbers [index - 1].GetComponent<Animator> ();
		anim.Play ("Shine_Off", 0);
	}

	/// <summary>
	/// Plays the shine animation of the corresponding button.
	/// </summary>
	/// <param name="index">Index.</param>
	public void ShineNumber(int index)
	{
		Animator anim = numbers [index - 1].GetComponent<Animator> ();
		anim.Play ("Shine", 0);
	}

	/// <summary>
	/// Move credit card to finish the demo
	/// </summary>
	public IEnumerator Swipe()
	{
		// Buttons are turned off first so that taps during the swipe cannot index past the end of
		// the sequence.
		DeactivateButtons ();

		Animator _animator = currentCreditCard.GetComponent<Animator>();
		_animator.enabled = true;
		particlesCard.Play ();

		_animator.Play("Swipe");
		yield return StartCoroutine(_animator.WhilePlaying("Swipe", 0, 1f));

		Destroy (currentCreditCard.gameObject);

		// The scene's Update sees this flag and moves to the next state.
		_scene.actionZoneFinish = true;
	}

	/// <summary>
	/// Gets the random sequence.
	/// </summary>
	public void GetRandomSequence()
	{
		sequence.Clear ();
		SetStarsImages ();
		// Random.Range with ints excludes the upper bound, so digits are 1 to 8 and 9 never shows
		// up.
		sequence.Add ( Random.Range( 1, 9 ) );		//primer numero de secuencia: de 1 (inclusive) a 9 (exclusive)
		int nextNumber;

		for (int i = 0; i < 3; ++i) 				// consigue los 3 numeros restantes, distintos al anterior
		{
			do {
				// Digits that follow each other always differ, for example 3,7,3,1 is allowed but
				// 3,3 never happens.
				nextNumber = Random.Range( 1, 9 );
			} while (nextNumber == sequence[i]);

			sequence.Add (nextNumber);
		}
	}

	/// <summary>
	/// Sets the stars images.
	/// </summary>
	public void SetStarsImages()
	{
		for (int i = 0; i < screenDigits.Count; i++) 
		{
			screenDigits [i].sprite = star;
		}
	}

	/// <summary>
	/// Activates the buttons.
	/// </summary>
	public void ActivateButtons()
	{
		for (int i = 0; i < numbers.Count; i++) {
			numbers [i].GetComponent<BoxCollider2D> ().enabled = true;
		}
	}

	/// <summary>
	/// Deactivates the buttons.
	/// </summary>
	public void DeactivateButtons()
	{
		for (int i = 0; i < numbers.Count; i++) {
			numbers [i].GetComponent<BoxCollider2D> ().enabled = false;
		}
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
