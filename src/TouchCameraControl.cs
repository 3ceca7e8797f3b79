/*
 * Drags a camera horizontally with one finger and lets it coast afterwards. Update turns touch
 * movement into a world offset and moves the camera unless the touch is over blocking UI;
 * LateUpdate measures the camera's x speed while dragging, decays it after release, and records
 * the position for the next frame. Movement is clamped between the optional min and max
 * transforms.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using com.CYNORIX.GameManagerFramework;

public class TouchCameraControl : CustomMono
{
	public List<BaseRaycaster> blockingRaycasters;
	public Camera _camera;
	
	/// <summary>
	/// World units covered by one full screen width and height; Start divides them by the screen
	/// size to get units per pixel.
	/// </summary>
	public Vector2 moveUnitsPerScreen = new Vector2(640f, 1136f);
	[Debug]
	public Vector2 _moveUnitsMultiplier = Vector2.zero;

	public Transform movementMin;
	public Transform movementMax;
	public bool moveOnStart;
	public Transform moveOnStartTarget;
	
	public bool useInertia = true;

	/// <summary>
	/// Units per second, limiting the release speed in both directions.
	/// </summary>
	public float maxVelocity = 1000;
	/// <summary>
	/// Fraction of speed left after one second of coasting; 0.1 keeps 10%.
	/// </summary>
	public float decelerationRate = 0.1f;
	
	[Debug]
	public bool _dragging;
	[Debug]
	public float _velocity;
	bool _mouseDown;
	Vector3 _lastInputPos;
	Vector2 _inputDelta;
	[Debug]
	public Vector3 _lastCameraPos;
	
	List<RaycastResult> _raycastresults = new List<RaycastResult>();
	
	/// <summary>
	/// True while the speed's magnitude is at least 0.1, whether dragging or coasting.
	/// </summary>
	public bool IsMoving { get { return Mathf.Abs(_velocity) >= 0.1f; } }

	protected virtual void Start()
	{
		if( _camera == null )
		{
			_camera = GetComponent<Camera>();
		}
		
		if( _camera == null )
		{
			UnityEngine.Debug.LogWarning("[TouchCameraControl] Camera needed!!");
			enabled = false;
		}
		else
		{
			if( moveOnStart && moveOnStartTarget != null )
			{
				_camera.transform.position = new Vector3( moveOnStartTarget.position.x, moveOnStartTarget.position.y, _camera.transform.position.z );	
			}
			
			// 640 units across a 1280-pixel-wide screen gives 0.5 units per pixel.
			_moveUnitsMultiplier = new Vector2(moveUnitsPerScreen.x / Screen.width, moveUnitsPerScreen.y / Screen.height);
		}
		
		// Raycasters under MainGUI are appended, so touches over that UI don't move the camera.
		GraphicRaycaster[] raycaster = SingletonGameObject<MainGUI>.Instance.GetComponentsInChildren<GraphicRaycaster>();
		if(raycaster != null)
		{
			for(int i=0;i < raycaster.Length;i++)
			{
				blockingRaycasters.Add(raycaster[i]);
			}
		}
	}
	
	void Update()
	{
		if(!_active) return;
		
		_inputDelta = Vector2.zero;

		//-- TOUCH
		Touch[] touches = Input.touches;
		
		if(touches.Length > 0)
		{
			// Only single touches are handled; two or more leave the delta at zero.
			if(touches.Length == 1)
			{
				Touch touch1 = Input.GetTouch(0);
				
				if(touch1.phase == TouchPhase.Began)
				{
					// A new touch cancels coasting.
					_velocity = 0;
					
					_lastInputPos = touch1.position;
				}
				else if(touch1.phase == TouchPhase.Moved)
				{
					_dragging = true;
					
					// Previous minus current position, so dragging the finger right by 10 pixels
					// gives -10 and moves the camera left, making the scene follow the finger.
					_inputDelta = new Vector2(_lastInputPos.x - touch1.position.x, _lastInputPos.y - touch1.position.y);
					
					_lastInputPos = touch1.position;
				}
				else if(touch1.phase == TouchPhase.Ended || touch1.phase == TouchPhase.Canceled)
				{
					_dragging = false;
				}
			}
			else if(touches.Length == 2)
			{
			}
		}

		// The GUI check uses the touch's current position, already stored in _lastInputPos.
		if(_dragging && _inputDelta != Vector2.zero && !IsOverGUI(_lastInputPos))
		{
			_inputDelta = new Vector2(_inputDelta.x * _moveUnitsMultiplier.x, _inputDelta.y * _moveUnitsMultiplier.y);			// Screen 2 Camera movement conversion
			
			Move(_inputDelta, false);
		}
	}
	
	public void SetActive(bool active)
	{
		_active = active;
	}
	
	protected virtual void UpdatePrevData()
	{
		_lastCameraPos = _camera.transform.position;
	}
	
	protected virtual void Move(Vector2 delta, bool invert)
	{
		Vector3 pos = new Vector3(_camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z);
		
		// Only x changes; delta.y is not applied.
		if( invert )
		{
			pos.x += (-1f * delta.x);
		}
		else
		{
			pos.x += delta.x;
		}

		if(movementMin)
		{
			if ( pos.x < movementMin.position.x )
			{
				pos.x = movementMin.position.x;
			}
		}

		if(movementMax)
		{
			if ( pos.x > movementMax.position.x )
			{
				pos.x = movementMax.position.x;
			}
		}
		
		_camera.transform.position = pos;
	}
	
	void LateUpdate()
	{
		float deltaTime = Time.unscaledDeltaTime;

		// Apply inertia
		if (!_dragging && _velocity != 0f && useInertia)
		{
			// Decay is frame-rate independent: with rate 0.1, a speed of 500 falls to about 158
			// after half a second.
			_velocity *= Mathf.Pow(decelerationRate, deltaTime);
			if (Mathf.Abs(_velocity) < 1.0f)
				_velocity = 0f;

			if (_velocity != 0f)
			{
				Move( new Vector2(_velocity * deltaTime, 0f), false );
			}
		}

		if (_dragging && useInertia)
		{
			// Speed comes from actual camera motion after clamping, using unscaled time.
			float newVelocity = ( (_camera.transform.position.x - _lastCameraPos.x) / deltaTime );
			
			_velocity = newVelocity ;
			
			// Clamp velocity to maxVelocity
			if(_velocity < 0 && _velocity < -1f * maxVelocity)
			{
				_velocity = -1f * maxVelocity;
			}
			else if(_velocity > 0)
			{
				if(newVelocity > maxVelocity)
				{
					_velocity = maxVelocity;
				}
			}
			
		}
		
		// Runs every frame so the next velocity sample spans exactly one frame.
		UpdatePrevData();
	}
	
	public virtual void Stop()
	{
		_dragging = false;
		_velocity = 0;
		_mouseDown = false;
	}
	
	bool IsOverGUI(Vector2 screenPosition)
	{
		EventSystem eventSystem = EventSystem.current;
		
		
		if (eventSystem != null && blockingRaycasters != null)
		{
			PointerEventData pointerData = new PointerEventData(eventSystem);
			pointerData.position = new Vector2( screenPosition.x, screenPosition.y );

			_raycastresults.Clear();

			for (int i = 0; i < blockingRaycasters.Count; i++)
			{
				blockingRaycasters[i].Raycast(pointerData, _raycastresults);
			}

			return _raycastresults.Count > 0;
		}

		return false;
	}
	
	Vector2 V2Screen2World(Vector2 v2, float multiplierX = 1f, float multiplierY = 1f)
	{
		Vector2 v2_return = new Vector2(v2.x / Screen.width * multiplierX, v2.y / Screen.height * multiplierY);

		return v2_return;
	}
}
