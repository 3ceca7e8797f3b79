/*
 * Plays one named Animator state when the chosen trigger happens: on Start, on a pointer click, or
 * when the object becomes visible. DoPlayAnimation disables the component and logs a warning when
 * no animator is set. It skips playback when animationName is empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayAnim : MonoBehaviour, IPointerClickHandler
{
	public enum AnimRaiseType
	{
		ON_START,
		ON_POINTER_CLICK,
		ON_BECAME_VISIBLE
	}
	
	public enum AnimSelectionType
	{
		USER_DEFINED
	}

	#region Public_Fields
	
	[HideInInspector]
	public int _animationCount;

	public AnimRaiseType animRaiseType = AnimRaiseType.ON_START;

	public AnimSelectionType animSelectionType = AnimSelectionType.USER_DEFINED;

	[RedNull]
	public Animator animator = null;
	
	[HideInInspector]
	public string animationName = string.Empty;
	
	#endregion
	#region MonoBehaviour_Methods
	
	// Use this for initialization
	void Start () {

		if (animRaiseType == AnimRaiseType.ON_START)
		{
			DoPlayAnimation();
		}
	}
	
	/// <summary>
	/// Unity sends OnBecameVisible only to objects with a renderer. It can arrive each time the
	/// object becomes visible again, replaying the animation.
	/// </summary>
	private void OnBecameVisible()
	{
		if (animRaiseType == AnimRaiseType.ON_BECAME_VISIBLE)
		{
			DoPlayAnimation();
		}
	}
	#endregion
	#region IPointerClickHandler
	
	public void OnPointerClick(PointerEventData eventData)
	{
		if (animRaiseType == AnimRaiseType.ON_POINTER_CLICK)
		{
			DoPlayAnimation();
		}
	}
	#endregion
	#region PlayAnim_Methods

	protected void DoPlayAnimation()
	{
		if (animator == null)
		{
			Debug.LogWarning(string.Format("PlayAnim.Start Animator == null in GameObject: {0}", gameObject.name));
			enabled = false;
			return;
		}
		
		if (!string.IsNullOrEmpty(animationName))
		{
			animator.Play(animationName);
		}
	}
	#endregion
}
