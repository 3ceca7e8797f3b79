using UnityEngine;

using UnityEngine.Events;

public class PopupActivity : MonoBehaviour 
{
	private const string ANIM_OPEN = "Open";
	private const string ANIM_CLOSE = "Close";

	//PopupActivity id (optional) and might needed
	public string id = string.Empty;

	/// <summary>
	/// The canvas properties;
	/// </summary>
	[RedNull]
	public CanvasGroup canvasGroup;

	/// <summary>
	/// The animator controlling disappear and popup and possible other stuff
	/// </summary>
	[RedNull]
	public Animator animator;

	public UnityEvent OnClosed;
	public UnityEvent OnOpened;

	//Current animation coroutine keeper
	private Coroutine _popupCor = null;


	/// <summary>
	/// Whether this popup is finished
	/// </summary>
	[Debug]
	public bool finished = false;

	#region Properties

	public bool IsFinished 
	{
		get {
			return finished;
		}
	}

	#endregion

	protected virtual void OnDestroy()
	{
		if (_popupCor != null) {
			StopCoroutine (_popupCor);
			_popupCor = null;
		}
	}


	/// <summary>
	/// Opens popup with in animation
	/// </summary>
	public virtual void Open()
	{
		if (animator == null) 
		{
			// Without an animator, OnOpened fires immediately in the same call.
			HandleOnOpened ();
			return;
		}

		// Stopping the previous animation means its completion callback never fires, so only the
		// latest Open or Close reports.
		if (_popupCor != null) 
		{
			StopCoroutine (_popupCor);
		}

		_popupCor = StartCoroutine (animator.Play (ANIM_OPEN, HandleOnOpened));
	}


	/// <summary>
	/// Called when animation is over
	/// </summary>
	protected virtual void HandleOnOpened()
	{
		// Cleared before invoking so listeners may call Open or Close again.
		_popupCor = null;
		OnOpened.Invoke ();
	}


	/// <summary>
	/// Close this popup with out animation
	/// </summary>
	public virtual void Close()
	{
		if (animator == null) 
		{
			HandleOnClosed ();
			return;
		}

		if (_popupCor != null) 
		{
			StopCoroutine (_popupCor);
		}
			
		_popupCor = StartCoroutine (animator.Play (ANIM_CLOSE, HandleOnClosed));
	}


	/// <summary>
	/// Called when animation is over
	/// </summary>
	protected virtual void HandleOnClosed()
	{
		_popupCor = null;
		OnClosed.Invoke ();
	}
}
