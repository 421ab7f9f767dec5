/*
 * Drives a trap back and forth through its Rigidbody, between _from and _to on y or on x, pausing
 * _timedelay seconds at each end, and can also spin it about z. Reaching an end flips the
 * _up/_down latches and starts a pause coroutine, which zeroes _direction and then sets the new
 * direction. A collision with a Human or Car plays a looping sound for two seconds when both
 * rotation and sound are on.
 */
using UnityEngine;
using System.Collections;
public class TrapMoveLoop : MonoBehaviour {
	
	public bool _useMoveLoop = true;
	public Vector3 _from, _to;
	public float _speed;
	public bool _useRotate, _useMoveX;
	public float _speedRotate, _timedelay;
	public bool _useSound;

	private Rigidbody _rigi;
	private bool _up, _down;
	/// <summary>
	/// Starts at -1, so the first motion heads toward _to.
	/// </summary>
	private int _direction = -1;
	private Coroutine _pause;


	private AudioSource	_audioSource;
	
	void Start()
	{
		// An all-zero _from is taken as unset and replaced by the start position, which then acts
		// as the high end.
		if (_from == Vector3.zero)
		{
			_from = transform.localPosition;
		}
		_rigi = GetComponent<Rigidbody>();
		if (_rigi == null)
		{
			return;
		}
	}

	void FixedUpdate()
	{
		if (_useMoveLoop)
		{
			_move();
		}
		if (_useRotate)
		{
			_rotate();
		}
		if (_useMoveX)
		{
			_moveX();
		}
	}

	void _rotate()
	{
		transform.localEulerAngles = transform.localEulerAngles + new Vector3(0f, 0f, _speedRotate * Time.deltaTime);
	}

	void _move()
	{
		if (transform.localPosition.y >= _from.y && !_up)
		{
			_up = true;
			_down = false;
			// While a pause coroutine is running, _pause blocks a second one from stacking.
			if (_pause == null)
			{
				_pause = StartCoroutine(_delay(-1, _timedelay));
			}
		}
		if (transform.localPosition.y <= _to.y && !_down)
		{
			_down = true;
			_up = false;
			if (_pause == null)
			{
				_pause = StartCoroutine(_delay(1, _timedelay));
			}
		}
		// Velocity is scaled by Time.deltaTime, so _speed is not in units per second; for example,
		// _speed 100 at a 0.02 s step gives 2.
		_rigi.velocity = new Vector3(0f, _direction * _speed * Time.deltaTime);
	}


	/// <summary>
	/// Shares _up, _down, _pause and _direction with _move, so both modes drive one state.
	/// </summary>
	void _moveX()
	{
		if (transform.localPosition.x >= _from.x && !_up)
		{
			_up = true;
			_down = false;
			if (_pause == null)
			{
				_pause = StartCoroutine(_delay(-1, _timedelay));
			}
		}
		if (transform.localPosition.x <= _to.x && !_down)
		{
			_down = true;
			_up = false;
			if (_pause == null)
			{
				_pause = StartCoroutine(_delay(1, _timedelay));
			}
		}
		_rigi.velocity = new Vector3(_direction * _speed * Time.deltaTime, 0f);
	}
	/// <summary>
	/// Holds still for time seconds, then sets the direction and clears _pause.
	/// </summary>
	IEnumerator _delay(int direction, float time)
	{
		_direction = 0;
		yield return new WaitForSeconds(time);
		_direction = direction;
		_pause = null;
	}

	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "Human" ||other.gameObject.tag == "Car")
		{
			if (_useRotate && _useSound)
			{
				// The audio source is created on the first hit and reused after that.
				if (_audioSource == null)
				{
					_audioSource = gameObject.AddComponent<AudioSource>();
					_audioSource.mute = CarCTL._instance._audioSource.mute;
					_audioSource.loop = true;
					_audioSource.playOnAwake = false;
					_audioSource.clip = SoundCTL._instance._soundCuaMay;
				}
				_audioSource.mute = CarCTL._instance._audioSource.mute;
				if (!_audioSource.isPlaying)
				{
					_audioSource.Play();
					StartCoroutine(_Soundoff());
				}
			}
		}

	}

	IEnumerator _Soundoff()
	{
		yield return new WaitForSeconds(2.0f);
		_audioSource.Stop();
	}


}
