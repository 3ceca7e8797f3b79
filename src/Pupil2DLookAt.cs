/*
 * Moves a pupil toward the first touch. Update turns the touch's screen offset from this object
 * into a target position within radius, and LateUpdate eases the pupil's local position toward
 * that target. With no touch, or while inactive, the target falls back to the pupil's starting
 * local position.
 */
using UnityEngine;

public class Pupil2DLookAt : MonoBehaviour
{
	public Camera camera;

	[RedNull]
	public Transform pupil;

	public bool active = true;
	public float radius = 100;
	[Range(0.1f,25f)]
	public float smooth = 5;

	private Vector3 _localCoBackup = Vector3.zero;
	private Vector2 _targetCo = Vector2.zero;

	private Vector3 _target = Vector3.zero;
	
	private Vector2 _inputScreenCo = Vector2.zero;
	private Vector2 _direction = Vector2.zero;
	
	private Transform _transform;

	private Vector2 _transformScreenCo = Vector2.zero;

	private string msg = string.Empty;
	
	// Use this for initialization
	void Start()
	{
		if (pupil == null){
			active = false;
			enabled = false;
			return;
		}
		
		if (camera == null)
		{
			camera = Camera.main;
		}
		
		_transform = transform;
		_localCoBackup = pupil.localPosition;
	}
	
	/// <summary>
	/// Reads only touch 0, so with mouse input v stays at zero and the method returns false.
	/// </summary>
	private bool GetInputScreenCo(out Vector2 v)
	{
		bool found = false;
		v.x = 0;
		v.y = 0;

		if (Input.touchCount > 0)
		{
			Touch input = Input.GetTouch(0);
			v.x = input.position.x;
			v.y = input.position.y;
			found = true;
		}

		return found;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (!active || pupil == null)
		{
			_targetCo = _localCoBackup;
		}
		else if (GetInputScreenCo(out _inputScreenCo))
		{

			_transformScreenCo = camera.WorldToScreenPoint(_transform.position);
			
			_direction = _inputScreenCo - _transformScreenCo;
			
			// Normalize Screen vector
			_direction.x = _direction.x / (Screen.width / 2);
			_direction.y = _direction.y / (Screen.height / 2);
			
			// ClampMagnitude keeps the target within radius even when the touch lies beyond half
			// the screen size.
			_targetCo = Vector2.ClampMagnitude(_direction, 1f) * radius;
		}
		else
		{
			_targetCo = _localCoBackup;
		}
	}
	
	void LateUpdate()
	{
		if (active)
		{
			// x and y come from _targetCo, while z always stays at the pupil's starting z.
			_target = new Vector3(_targetCo.x, _targetCo.y, _localCoBackup.z);
			// Each frame covers a share of the remaining gap; smooth 5 at 60 fps moves about 8%
			// closer per frame.
			pupil.localPosition = Vector3.Lerp(pupil.localPosition, _target, Time.deltaTime * smooth);
		}
	}
	
	// This is only visible at the Editor Scene Visualization (not the Game visualization)
	void OnDrawGizmos()
	{
		// OnDrawGizmos can run in the editor before Start has set _transform, so it fills the
		// field itself.
		if (_transform == null)
		{
			_transform = transform;
		}
		
		if (active){
			// Green
			Color goldenColor = Gizmos.color;
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(_transform.position, radius);
			Gizmos.color = goldenColor;
		}
	}
}
