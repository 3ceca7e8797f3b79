/*
 * Moves this transform from where it stands to a target position over movementTime seconds. An
 * AnimationCurve shapes the progress, or one curve per axis when useCustomCurves is set, and the
 * transform can also turn to face a look-at point. SetTarget must run before StartMovement,
 * because it records the start pose and resets progress. Update then advances a normalized time
 * each frame until it reaches 1 and raises OnFinishMovement.
 */
using UnityEngine;
using System;

public class CameraMovement : MonoBehaviour 
{
	public AnimationCurve curve;
	public float movementTime = 2f;
	public bool lookAt;
	//allow particular movements
	[Header("Allow define a movement curve for each axis")]
	public bool useCustomCurves;
	public AnimationCurve xCurve;
	public AnimationCurve yCurve;
	public AnimationCurve zCurve;
	//Events
	public event Action OnFinishMovement;
	
	//vars
	private Vector3 _targetPosition = Vector3.zero;
	private Vector3 _targetLookAt = Vector3.zero;
	private Vector3 _startPosition = Vector3.zero;
	private Quaternion _startRotation = Quaternion.identity;
	private bool _isMovementActive = false;
	private float _time = 0;
	private float _rate = 0;
	private Transform _transform = null;

	//Properties
	public bool IsMovementActive
	{
		get
		{
			return _isMovementActive;
		}
		set
		{
			_isMovementActive = value;
		}
	}

	void Awake()
	{
		_transform = this.transform;
		_isMovementActive = false;
	}

	public void SetTarget(Vector3 _targetPosition, Vector3 _targetLookAt)
	{
		_startPosition = _transform.position;
		_startRotation = _transform.rotation;
		this._targetPosition = _targetPosition;
		this._targetLookAt = _targetLookAt;
		_time = 0f;
	}

	public void StartMovement()
	{
		IsMovementActive = true;
	}
	void Update () 
	{
		// _rate turns seconds into normalized progress. With movementTime 2, each second adds 0.5,
		// so _time reaches 1 after two seconds.
		_rate = 1.0f/movementTime;
		if(IsMovementActive)
		{
			_time += Time.deltaTime*_rate;
		
			//Evaluate position
			if(!useCustomCurves)
			{
				_transform.position = Vector3.Lerp(_startPosition, _targetPosition, curve.Evaluate(_time));
			}
			else
			{
				Vector3 pos = Vector3.zero;
				pos.x = Mathf.Lerp(_startPosition.x, _targetPosition.x, xCurve.Evaluate(_time));
				pos.y = Mathf.Lerp(_startPosition.y, _targetPosition.y, yCurve.Evaluate(_time));
				pos.z = Mathf.Lerp(_startPosition.z, _targetPosition.z, zCurve.Evaluate(_time));
				_transform.position = pos;
			}

			//Evaluate lookAt
			if(lookAt)
			{
				Vector3 targetDir = _targetLookAt - _transform.position;
				Quaternion targetRotation = Quaternion.LookRotation(targetDir, Vector3.up);
				// Rotation blends by _time from the saved start rotation toward a direction that
				// is recomputed from the current position every frame.
				_transform.rotation = Quaternion.Lerp(_startRotation, targetRotation, _time);
			}

			if(_time >= 1)
			{
				// Movement stops here only when a listener is subscribed to OnFinishMovement. With
				// none, IsMovementActive stays true and _time keeps growing past 1.
				if(OnFinishMovement != null)
				{	
					IsMovementActive = false;
					OnFinishMovement();
				}
			}
		}
	}
}
