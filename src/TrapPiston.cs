/*
 * Grows and shrinks the object's y scale between Min and Max. Without _useEnterDown it cycles,
 * pausing _timeDelay seconds at each limit; with it, it holds still until _xuong is set, then
 * grows to Max and stops.
 */
using UnityEngine;
using System.Collections;

public class TrapPiston : MonoBehaviour {

	public float Max, Min, _speed, _timeDelay;
	public bool _useEnterDown;
	public bool _xuong;

	private bool _up, _down;
	private int _direction = 1;
	void Start()
	{
		if (_useEnterDown)
		{
			// Enter-down mode starts held until the trigger fires.
			_direction = 0;
		}
	}
	void FixedUpdate()
	{
		if (!_useEnterDown)
		{
			if (transform.localScale.y <= Min)
			{
				if (!_up)
				{
					_up = true;
					_down = false;
					// The _up/_down latches start only one pause per limit.
					StartCoroutine(_delay(1, _timeDelay));
				}
			}
			else if (transform.localScale.y >= Max)
			{
				if (!_down)
				{
					_down = true;
					_up = false;
					StartCoroutine(_delay(-1, _timeDelay));
				}
			}
		}
		else
		{
			if (transform.localScale.y <= Min && _xuong)
			{
				_direction = 1;
			}
			else if (transform.localScale.y >= Max)
			{
				_direction = 0;
			}
		}
		
		
		// _direction is 1 to grow, -1 to shrink, 0 to hold.
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y + _direction * _speed * Time.deltaTime, transform.localScale.z);
	}

	IEnumerator _delay(int direction, float time)
	{
		_direction = 0;
		yield return new WaitForSeconds(time);
		_direction = direction;
	}
}
