/*
 * Read-only touch record of phase, finger id, position, movement and delta time, built from
 * explicit values or copied from a Unity Touch.
 */
using UnityEngine;

public struct tk2dUITouch
{
	/// <summary>
	/// Finger id that marks a touch as coming from the mouse pointer.
	/// </summary>
	public const int MOUSE_POINTER_FINGER_ID = 9999;
	
	public tk2dUITouch(TouchPhase _phase, int _fingerId, Vector2 _position, Vector2 _deltaPosition, float _deltaTime)
	{
		phase = _phase;
		fingerId = _fingerId;
		position = _position;
		deltaPosition = _deltaPosition;
		deltaTime = _deltaTime;
	}

	public tk2dUITouch(Touch touch)
	{
		phase = touch.phase;
		fingerId = touch.fingerId;
		position = touch.position;
		deltaPosition = touch.deltaPosition;
		deltaTime = touch.deltaTime;
	}
	
	public TouchPhase phase { get; private set; }
	public int fingerId  { get; private set; }
	public Vector2 position  { get; private set; }
	public Vector2 deltaPosition  { get; private set; }
	public float deltaTime  { get; private set; }

	/// <summary>
	/// Joins the fields with commas; the vectors print their own commas inside parentheses, so the
	/// result cannot be split on commas alone.
	/// </summary>
	public override string ToString()
	{
		return phase.ToString() + "," + fingerId + "," + position + "," + deltaPosition + "," + deltaTime;
	}
}
