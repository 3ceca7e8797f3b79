/*
 * Turns a press and release on a home screen button into a request to the current HomeScene to
 * start loading another scene. OnPointerDown stores the real time of the press. OnPointerUp calls
 * DoTap only when the hold was shorter than maxDownTime, or on every release when useMaxDownTime
 * is off. DoTap looks up the HomeScene from the GameManager once and caches it, then passes this
 * button so the scene can read its fields and call StartAnimation.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using com.CYNORIX.GameManagerFramework;

/// <summary> 
/// This class manages the buttons in the HomeScene in order to know the scene to load next.
/// </summary> 
public class ButtonHomeGoToScene : CustomMono, IPointerDownHandler, IPointerUpHandler
{
	[Debug]
	public float _time = 0;
	[RedNull]
	public Transform cameraTarget;
	//Animatior
	[RedNull]
	public Animator animator;
	private HomeScene _scene;
	//target animation
    public bool useMaxDownTime = true;
	[Range(0.1f, 5.0f)]
    public float maxDownTime = 1f;
	[RedNull]
	[Tooltip("Nombre del estado de la animacion")]
	public string animationName = string.Empty;
	
	//Scene	
	[Tooltip("Escena que vamos a cargar")]
	public string sceneName = string.Empty;
	[HideInInspector]
	[Range(0, 100)]
	[Tooltip("% de Animacion para cambiar escena")]
	public float animationPercentage = 90;
	[Tooltip("Tiempo para comenzar a cargar Scene")]
	[Range(0.0f, 10.0f)]
	public float timeBeforeLoad = 2f;

	void Start()
	{
		if(animator == null)
		{
			Debug.LogWarning("[ButtonHomeGoToScene] animator == null");
		}
	}

    public void SetActive (bool active)
    {
        _active = active;
    }

    public void OnPointerDown(PointerEventData eventData) 
    {
        _time = Time.realtimeSinceStartup;
    }

    public void OnPointerUp(PointerEventData eventData) 
    {
        // With maxDownTime 1, a press at 10.0 s released at 10.4 s counts as a tap, while a
        // release at 11.2 s counts as a hold and is ignored. Unscaled real time is used, so the
        // time scale does not change this.
        if(!useMaxDownTime || Time.realtimeSinceStartup - _time < maxDownTime)
        {
            DoTap();
        }

        // After release, _time holds the hold duration instead of the press time until the next
        // press overwrites it.
        _time = Time.realtimeSinceStartup - _time;
    }

	protected virtual void DoTap()
	{
		if(_scene == null)
		{
			_scene = SingletonGameObject<GameManager>.Instance.currentScene as HomeScene;
		}
		if(_scene == null)
		{
			Debug.LogWarning(string.Format("[BtnHomeGoToScene] _scene == NULL"));
			return;
		}
		_scene.StartLoadSceneProcess(this);
	}

	public void StartAnimation()
	{
		if(animator != null)
		{
			// An empty animationName skips playback instead of asking the Animator for a state
			// that has no name.
			if(!string.IsNullOrEmpty(animationName))
			{
				animator.Play(animationName);
			}
		}
	}
	void OnDestroy()
	{
		_scene = null;
	}
}
