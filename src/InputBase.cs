/*
 * Base class for objects that take touches. InputManager calls these handlers, which return false
 * here, and reads focus to choose whether an object gets hit-tested touches or touches sent
 * through its focus list.
 */
using UnityEngine;

public class InputBase : MonoBehaviour 
{
	protected bool focus;
	public bool IsFocused()
	{
		return focus;
	}

	//Нажатие вниз
	public virtual bool OnTouchDown(Vector2 point)
	{
		return false;
	}


	//Нажатие вверх
	public virtual bool OnTouchUp(Vector2 point)
	{
		return false;	
	}


	//Движение
	public virtual bool OnTouchMove(Vector2 point)
	{
		return false;
	}

	//Выход кнопку
	public virtual bool OnTouchExit(Vector2 point)
	{
		return false;
	}
}
