/*
 * Shows a client's request bubble, holding a meal sprite and a clock driven by a normalized value.
 * Show and Hide use the _isHidden flag, so repeated calls do nothing. With an animator, Hide only
 * plays the out animation and leaves the content active.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClientRequestViewController : MonoBehaviour 
{
	private const string ANIM_DOIN = "DoIn";
	private const string ANIM_DOOUT = "DoOut";

	[RedNull]
	public Animator animator;

	[RedNull]
	public SpriteRenderer spriteRenderer;

	[RedNull]
	public Transform content;

	[RedNull]
	public ClockController clock;

	/// <summary>
	/// Starts true to match Start, which turns the content off.
	/// </summary>
	private bool _isHidden = true;

	#region Monobehavior

	void Start()
	{
		content.gameObject.SetActive (false);
	}

	#endregion

	public void SetMeal(MealAsset meal)
	{
		spriteRenderer.sprite = meal.sprite;

		// The meal's rotation is stored as Euler angles and turned into a quaternion here.
		spriteRenderer.transform.localRotation = Quaternion.Euler(meal.requestLocalRotation);
		spriteRenderer.transform.localScale = meal.requestLocalScale;
	}

	public virtual void SetClock(float normalize)
	{
		clock.SetClock(normalize);
	}

	/// <summary>
	/// Show this UI, This need to be control by animator or something else
	/// </summary>
	public void Show()
	{
		if (_isHidden == true) 
		{
			content.gameObject.SetActive (true);

			if (animator != null) 
			{
				animator.Play (ANIM_DOIN);
			}
			
			_isHidden = false;
		}
	}

	/// <summary>
	/// Hide this UI
	/// </summary>
	public void Hide()
	{
		// Without an animator the content is hidden at once; otherwise the DoOut animation handles
		// it.
		if (_isHidden == false) 
		{
			if (animator != null) 
			{
				animator.Play (ANIM_DOOUT);
			}
			else
			{
				content.gameObject.SetActive (false);
			}

			_isHidden = true;
		}
	}
}
