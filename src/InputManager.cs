/*
 * Turns mouse input and the first finger's touch into InputBase handler calls, once per frame from
 * GameManager.Update. Unfocused objects get an event when a 2D raycast at the pointer hits their
 * collider on touchInputMask. Objects added with SetFocus get every event after Began, wherever
 * the pointer is. Init must run first, and Release clears focus between screens.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputManager : MonoBehaviour 
{
	public static InputManager Instance;
	
	public LayerMask touchInputMask;
	/// <summary>
	/// May hold duplicates, since SetFocus adds without checking; a listed object gets events only
	/// while its IsFocused returns true.
	/// </summary>
	private List<InputBase> focused;

	private Vector2 touchPosition;
	private Vector2 prevTouchPosition;
	private Vector2 deltaPosition;

	private bool lockTouchListener;

	void Awake()
	{
		Instance = this;
	}

	public void Init ()
	{
		focused = new List<InputBase>();
		
		lockTouchListener = false;
		
		touchPosition = new Vector2();
		prevTouchPosition = new Vector2();
		deltaPosition = new Vector2();
	}

	public void Release()
	{
		focused.Clear();
		lockTouchListener = false;
	}

	public void LockListener(bool _lock)
	{
		lockTouchListener = _lock;
	}
	
	public bool IsListenerLocked()
	{
		return lockTouchListener;
	}


	public Vector2 GetTouchPosition()
	{
		return touchPosition;
	}
	
	public Vector2 GetDeltaPosition()
	{
		return deltaPosition;
	}


	public bool HasFocusedObjects()
	{
		return (focused.Count > 0);
	}

	public void SetFocus(InputBase _focus)
	{
		focused.Add(_focus);
	}
	
	public void RemoveFocus(InputBase _focus)
	{
		focused.Remove(_focus);
	}

	public void ClearFocus()
	{
		focused.Clear ();
	}

	void CheckTouch(TouchPhase phase, Vector3 position)
	{
		Vector3 wp = Camera.main.ScreenToWorldPoint(position);

		// A zero-direction ray of length 20 acts as a point test at wp.
		RaycastHit2D hit = Physics2D.Raycast(wp, Vector2.zero, 20, touchInputMask);

		// Позиция куда попало
		if (hit.collider != null)
		{
			GameObject obj = hit.transform.gameObject;
            InputBase inputObject = obj.GetComponent<InputBase>();

            if (inputObject)
            {
                Touch(inputObject, phase, hit.point);
            }
        }
	}

	bool Touch (InputBase input, TouchPhase phase, Vector2 point, bool focus = false)
	{
		bool answer = false;
		// Raycast delivery passes focus false and FocusedItems passes true, so each object is
		// served by only one of the two paths at a time.
		if (input != null && input.IsFocused() == focus)
		{
			if (phase == TouchPhase.Began)
			{
				answer = input.OnTouchDown(point);
			}
			if (phase == TouchPhase.Ended)
			{
				answer = input.OnTouchUp(point);
			}
			// A finger held still is reported as a move.
			if (phase == TouchPhase.Moved || phase == TouchPhase.Stationary)
			{
				answer = input.OnTouchMove(point);
			}
			if (phase == TouchPhase.Canceled)
			{
				answer = input.OnTouchExit(point);
			}
		}
		return answer;
	}
	
	//кнопки что фокусируются
	void FocusedItems()
	{
		TouchPhase phase = TouchPhase.Began;
        Vector3 position = new Vector3();

		// Release takes precedence over a held button; with no mouse button or touch, phase stays
		// Began and nothing is sent.
		if (Input.GetMouseButtonUp(0) || Input.GetMouseButton(0))
		{
			if (Input.GetMouseButtonUp(0))
			{
				phase = TouchPhase.Ended;
			}
			else if (Input.GetMouseButton(0))
			{
				phase = TouchPhase.Moved;
			}
			position = Input.mousePosition;
		}
		
		// A touch overrides the mouse phase and position.
		if (Input.touchCount > 0)
		{
			Touch t = Input.GetTouch(0);
			phase = t.phase;
			position = t.position;
		}

		position = Camera.main.ScreenToWorldPoint(position);
		
		if (phase != TouchPhase.Began)
		{
			// Walking backwards lets a handler remove itself from focused without skipping the
			// next object.
			for (int i = focused.Count - 1; i >= 0; i--)
			{
				InputBase input = focused[i];
				Touch(input, phase, position, true);
			}
		}
	}

	// Обрабатываем косани
	public void Process()
	{
		// Updated even when locked; the early return then leaves touchPosition and deltaPosition
		// unchanged.
		prevTouchPosition = touchPosition;

		if (lockTouchListener)
		{
			return;
		}

		FocusedItems();
		
		
		if (Input.GetMouseButtonDown(0))
		{
			CheckTouch(TouchPhase.Began, Input.mousePosition);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			CheckTouch(TouchPhase.Ended, Input.mousePosition);
		}
		else if (Input.GetMouseButton(0))
		{
			CheckTouch(TouchPhase.Moved, Input.mousePosition);
		}
		
		
		touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		
		if (Input.touchCount > 0)
		{
			Touch t = Input.GetTouch(0);
			
			CheckTouch(t.phase, t.position);
			// A touch position replaces the mouse position read above.
			touchPosition = Camera.main.ScreenToWorldPoint(t.position);

		}
		
		
		// World-space movement since the previous Process; going from (1,2) to (1.5,2) gives
		// (0.5,0).
		deltaPosition = touchPosition - prevTouchPosition;
	}

}
