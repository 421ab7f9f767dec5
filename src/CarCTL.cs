/*
 * Drives a physics vehicle from keyboard or on-screen button input. Each FixedUpdate, while the
 * attached rider can still control it, it sets the hinge-joint wheel motors, pushes the listed
 * bodies sideways and applies tilt torque. While the action is held it also runs the vehicle's
 * jump, speed-up, drone or push-up behaviour. Update only records the space key in isActionActive,
 * and FixedUpdate acts on it. Each control tick adds horizontal distance to Func's totals and pays
 * coin rewards the first time thresholds are crossed. The engine sound's clip and pitch follow
 * whether the drive value is zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarCTL : MonoBehaviour
{
    /// <summary>
    /// Vehicle number, starting at 1: reward tables are read at NUMCAR - 1 and text keys are built
    /// as "V" + NUMCAR.
    /// </summary>
    public int NUMCAR;

    [Serializable]
    public class Wheel
    {
        public HingeJoint Hinge;
        public float _speedWheel;
        public float _force;
    }

    /// <summary>
    /// Wheels whose hinge motors _motorAct drives; each entry carries its own motor force and speed
    /// factor.
    /// </summary>
    public List<Wheel> _wheel1;
    public List<Wheel> _wheel2;

    public float _speed;
    public float _force;
    public float _torque;
    public float _maxTorque;
    public float _minTorque;
    public GameObject[] _car;
    public bool _useJump;
    public bool _useSpeedUp;
    public float _jumpHeight;
    public float _speedup;

    /// <summary>
    /// _rigiPush lists the bodies moved by _pushBody, _Action and _pushAllPart, and _countS
    /// measures distance from its first entry. _rigiRootate lists the bodies that Rotate applies
    /// torque to.
    /// </summary>
    public float _indexPush;
    public float _indexPush2;
    /// <summary>
    /// Names of rider attachment kinds ("Hand", "Foot", "Seat", "Hand_Foot", "Seat_Foot") that
    /// CharacterCTL._setFixjoint matches against CarPart kinds.
    /// </summary>
    public string[] _holder;
    public float _breakForceHolder;
    public Rigidbody[] _rigiRootate;
    public Rigidbody[] _rigiPush;
    public bool _isDrone;
    public float h2;
    public bool _usePushUp;

    public float _timeCanFly;
    public float _timeForRefresh;

    private bool isActionActive;

    private bool _isMove;
    private bool _left;
    private bool _right;

    private AllObj _allobj;

    public int _rota;

    public static CarCTL _instance;
    [NonSerialized]
    public AudioSource _audioSource;
    public AudioClip[] _audioClips;
    public List<ParticleSystem> effect;
    private bool _soundAction;
    public bool _useSoundBlance;
    /// <summary>
    /// This vehicle's running distance, loaded from Func in Start and written back on every
    /// _countS.
    /// </summary>
    private float S;
    /// <summary>
    /// Latched once the idle clip has been switched in, so the switch happens once per stop;
    /// driving clears it.
    /// </summary>
    private bool _isStop;
    private CharacterCTL _char;

    // Use this for initialization
    void Start()
    {
        // The static _instance is replaced by whichever CarCTL started last. Start needs a parent
        // with AllObj, Func's Human with CharacterCTL, an AudioSource on this object and
        // SoundCTL._instance.
        _instance = this;
        _allobj = transform.parent.GetComponent<AllObj>();
        _setPartPush();
        _char = Func._instance.Human.GetComponent<CharacterCTL>();
        // Starting with IsGround false enables the h * _speed push in _move and the jump push in
        // _Action until something else sets it.
        Func._instance.IsGround = false;
        _audioSource = GetComponent<AudioSource>();
        // Mute is copied from the global sound source only here, at start.
        _audioSource.mute = SoundCTL._instance._SoundSource.mute;

        // Distance continues from the stored total for NUMCAR rather than from zero.
        S = Func._instance._GetSAllVehicle(NUMCAR);
    }

    void FixedUpdate()
    {
        // Control is lost once every rider-to-car joint has broken or hinge slot 1 is gone (see
        // CharacterCTL._canControl). In that case input is ignored and _move(0) stops driving the
        // wheel motors.
        if (_char._canControl())
        {
            _moveCTL();
            if (isActionActive)
            {
                _Action();
                _effActive();
            }
            else
            {
                _stopJump();
                _effUnable();
            }
            // _rota is a public tilt input applied every tick, on top of the vertical axis that
            // _moveCTL reads.
            if (_rota != 0)
            {
                Rotate(_rota);
            }
        }
        else
        {
            _move(0);
        }
    }

    /// <summary>
    /// Called from Update on key press and then every FixedUpdate while the action is held. The
    /// isPlaying and clip checks keep particles and sound from restarting each tick.
    /// </summary>
    void _effActive()
    {
        if (_isDrone)
        {
            for (int i = 0; i < effect.Count; i++)
            {
                effect[i].transform.parent.gameObject.SetActive(true);
            }
        }
        if (effect.Count != 0)
        {
            for (int i = 0; i < effect.Count; i++)
            {
                if (!effect[i].isPlaying)
                {
                    effect[i].Play();
                }
            }
        }
        // Clip index 2 is read only for push-up or drone vehicles, because && stops evaluating
        // when the flag test is false.
        if ((_usePushUp || _isDrone) && _audioSource.clip != _audioClips[2])
        {
            _audioSource.clip = _audioClips[2];
            _audioSource.Play();
        }
    }

    void _effUnable()
    {

        if (_isDrone)
        {
            for (int i = 0; i < effect.Count; i++)
            {
                // For drones, a particle's parent is deactivated only if that particle is still
                // playing.
                if (effect[i].isPlaying) { effect[i].transform.parent.gameObject.SetActive(false); }
            }
        }
        if (effect.Count != 0)
        {
            for (int i = 0; i < effect.Count; i++)
            {
                if (effect[i].isPlaying)
                {
                    effect[i].Stop();
                }
            }
        }
        // Clearing the clip lets the next _effActive see a different clip and start index 2 from
        // the beginning.
        if ((_usePushUp || _isDrone) && _audioSource.clip == _audioClips[2])
        {
            _audioSource.Stop();

            _audioSource.clip = null;
        }
    }


    // Update is called once per frame
    void Update()
    {
        // Holding space keeps isActionActive true between key-down and key-up. The button path
        // sets the same flag through _isAction.
        if (Input.GetKeyUp(KeyCode.Space))
        {
            isActionActive = false;
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Key-down also starts the effects at once instead of waiting for the next
            // FixedUpdate.
            isActionActive = true;
            _effActive();
        }

        // While control is lost, _noWin is called every frame, not once.
        if (_char._canControl() == false)
        {
            _allobj._gamePlay._noWin();
        }
    }

    /// <summary>
    /// The keyboard axis wins. When it reads 0, the button flags supply ±1; with both flags true
    /// (after _stopMv(true)) _right is checked first, so h becomes 1.
    /// </summary>
    public void _moveCTL()
    {
        _countS();
        float h = Input.GetAxisRaw("Horizontal");

        if (h == 0)
        {
            if (_right)
            {
                h = 1;
            }
            else if (_left)
            {
                h = -1;
            }
            else if (!_right && !_left)
            {
                h = 0;
            }
        }
        _move(h);

        // Vertical input tilts the car every tick: up (1) gives torque -_torque about z in Rotate.
        float v = Input.GetAxisRaw("Vertical");
        if (v != 0)
        {
            Rotate(v);
        }
    }

    public void _move(float h)
    {
        // input keeps h as given. The motor and air push use h after speed-up and drone scaling;
        // the hill and base pushes use input. With input 1, _speedup 3 and _speed 30, the motor
        // gets 3, the air push 90 and the base push 2.
        float input = h;

        // While the action is held on a speed-up vehicle, h is replaced by _speedup whatever its
        // sign, even at zero input, so the car drives forward without a key.
        if (_useSpeedUp && isActionActive)
        {
            h = _speedup;
        }
        if (_isDrone)
        {
            h *= h2;
        }
        _motorAct(h);
        // The hill push uses raw input and applies while IsHill is false; with the default
        // _speedHill of 1 and input -1 it pushes by -1.
        if (!Func._instance.IsHill)
        {
            _pushBody(input * _speedHill);
        }
        if (!Func._instance.IsGround)
        {
            _pushBody(h * _speed);
        }
        // The base push is applied every call, including from _move(0), where it is zero.
        _pushBody(input * _speed / 15);
        if (h == 0)
        {
            if (_soundAction)
            {
                if (Func._instance.Sound == 1)
                {
                    // With zero drive the pitch falls by half per second (Time.deltaTime is the
                    // fixed step inside FixedUpdate) until it reaches 0.3; from 1.5 this takes 2.4
                    // s. _useSoundBlance freezes the pitch.
                    if (_audioSource.pitch > 0.3f && _isStop == false && _useSoundBlance == false)
                    {
                        _audioSource.pitch -= Time.deltaTime / 2;
                    }
                    else if (_audioSource.pitch <= 0.3f && _isStop == false)
                    {
                        // At 0.3 the source switches to idle clip 0 and pitch returns to 1.
                        // _isStop keeps this from repeating until driving resumes.
                        _isStop = true;
                        if (_audioClips[0] != null)
                        {
                            _audioSource.clip = _audioClips[0];
                        }
                        if (!_audioSource.isPlaying && _audioClips[0] != null)
                        {
                            _audioSource.Play();
                        }
                        _audioSource.pitch = 1;
                    }
                    // With no idle clip, playback simply stops.
                    if (_audioSource.isPlaying && _audioClips[0] == null)
                    {
                        _audioSource.Stop();
                    }
                }
            }
        }
        else
        {
            _isStop = false;
            // Driving raises the pitch by a third per second up to 1.5, so going from 1 to 1.5
            // takes 1.5 s.
            if (_audioSource.pitch < 1.5f && _useSoundBlance == false)
            {
                _audioSource.pitch += Time.deltaTime / 3;
            }
            if (Func._instance.Sound == 1)
            {
                if (_audioClips[1] != null)
                {
                    _audioSource.clip = _audioClips[1];
                }

                // Play is called only when the source is stopped, so a running engine clip is not
                // restarted each tick.
                if (_audioSource.isPlaying == false)
                {
                    _audioSource.Play();
                }
                // _soundAction gates the idle branch, so nothing happens on zero drive until the
                // engine has run once with Sound == 1.
                _soundAction = true;
            }
        }
    }

    /// <summary>
    /// Sets each wheel's hinge motor to target -h * _speedWheel with that wheel's force. With h 2
    /// and _speedWheel 500 the target is -1000 degrees per second. The negative sign makes positive
    /// input spin the wheels the negative way about the hinge axis.
    /// </summary>
    void _motorAct(float h)
    {
        if (h != 0)
        {
            if (_isMove == false)
            {
                _isMove = true;
            }
            foreach (Wheel item in _wheel1)
            {
                HingeJoint hinge = item.Hinge;
                if (hinge == null) return;
                hinge.useMotor = true;
                JointMotor _motor = hinge.motor;
                _motor.force = item._force;
                _motor.targetVelocity = -h * item._speedWheel;
                hinge.motor = _motor;
            }

            foreach (Wheel item in _wheel2)
            {
                HingeJoint hinge = item.Hinge;
                if (hinge == null) break;
                hinge.useMotor = true;
                JointMotor _motor = hinge.motor;
                _motor.force = item._force;
                _motor.targetVelocity = -h * item._speedWheel;
                hinge.motor = _motor;
            }
        }
        else if (h == 0 && _isMove)
        {
            _isMove = false;
            foreach (Wheel item in _wheel1)
            {
                HingeJoint hinge = item.Hinge;
                if (hinge == null) return;
                JointMotor _motor = hinge.motor;
                _motor.targetVelocity = -h;
                _motor.force = 0;
                hinge.motor = _motor;

            }

            foreach (Wheel item in _wheel2)
            {
                HingeJoint hinge = item.Hinge;
                if (hinge == null) break;
                JointMotor _motor = hinge.motor;
                _motor.targetVelocity = -h;
                _motor.force = 0;
                hinge.motor = _motor;

            }
        }
    }
    void _setPartPush()
    {
        //nothing
    }

    /// <summary>
    /// Button-driven counterpart of the space key.
    /// </summary>
    public void _isAction(bool action)
    {
        isActionActive = action;
    }

    /// <summary>
    /// Sets exactly one direction flag; _stopMv(false) clears both.
    /// </summary>
    public void _moveLR(bool left)
    {
        _right = !left;
        _left = left;
    }

    public void _stopMv(bool pressed)
    {
        _left = pressed;
        _right = pressed;
    }

    /// <summary>
    /// Runs every FixedUpdate while the action is held. The jump fires once, then _jump re-arms
    /// _useJump 0.1 s later, so holding space repeats it about ten times a second.
    /// </summary>
    void _Action()
    {
        if (_useJump)
        {
            _useJump = false;
            // The rider and push bodies get the upward jump push only while IsGround is false.
            if (!Func._instance.IsGround)
            {
                _char._pushAllPart2(new Vector3(0, 0.1f, 0));
                for (int i = 0; i < _rigiPush.Length; i++)
                {
                    StartCoroutine(Func._instance._push(_rigiPush[i], _rigiPush[i].transform.up * _jumpHeight * Time.deltaTime, 2));
                }
            }

            StartCoroutine(_jump(0.1f, true));
        }
        // This is a second _move in the same tick, on top of the one from _moveCTL. With the
        // action held, h becomes _speedup inside _move anyway.
        if (_useSpeedUp)
        {
            _move(1);
        }
        if (_isDrone)
        {
            for (int i = 0; i < _rigiPush.Length; i++)
            {
                StartCoroutine(Func._instance._push(_rigiPush[i],
                _rigiPush[i].transform.up * _jumpHeight * Time.deltaTime, 3));
            }
            _char._pushAllPart(new Vector3(0, 1, 0));
        }

        // Each held tick starts a pair of coroutines: one clears _usePushUp after _timeCanFly
        // seconds, the other sets it after _timeForRefresh seconds. With 2 and 5, flight stops
        // about 2 s after it begins and is re-enabled from about 5 s after the first push.
        if (_usePushUp)
        {
            for (int i = 0; i < _rigiPush.Length; i++)
            {
                StartCoroutine(Func._instance._push(_rigiPush[i],
                _rigiPush[i].transform.up * _jumpHeight * Time.deltaTime, 10));
            }
            _char._pushAllPart(new Vector3(0, 1, 0));
            StartCoroutine(_timeCanFlyInTheAir(_timeCanFly, false));
            StartCoroutine(_timeCanFlyInTheAir(_timeForRefresh, true));
        }
    }

    void _stopJump()
    {

    }

    /// <summary>
    /// Toggles physics for every car object that has a Rigidbody and for every wheel. Each wheel
    /// entry needs a Hinge whose object carries a Rigidbody.
    /// </summary>
    public void _setKinematic(bool _is)
    {
        for (int i = 0; i < _car.Length; i++)
        {
            if (_car[i].GetComponent<Rigidbody>() != null)
            {
                _car[i].GetComponent<Rigidbody>().isKinematic = _is;
            }
        }
        foreach (var item in _wheel1)
        {
            item.Hinge.gameObject.GetComponent<Rigidbody>().isKinematic = _is;
        }
        foreach (var item in _wheel2)
        {
            item.Hinge.gameObject.GetComponent<Rigidbody>().isKinematic = _is;
        }
    }

    public void _pushAllPart(Vector3 dir)
    {
        for (int i = 0; i < _rigiPush.Length; i++)
        {
            StartCoroutine(Func._instance._push(_rigiPush[i], dir, 5));
        }
    }

    /// <summary>
    /// Torque is applied as a velocity change about z, so mass is ignored. With h 1, _torque 200
    /// and a 0.02 s step, each body's angular velocity changes by -4 per call.
    /// </summary>
    public void Rotate(float h)
    {
        for (int i = 0; i < _rigiRootate.Length; i++)
        {
            _rigiRootate[i].AddTorque(new Vector3(0, 0, h) * -_torque * Time.fixedDeltaTime, ForceMode.VelocityChange);
        }
    }

    void _pushBody(float h)
    {
        for (int i = 0; i < _rigiPush.Length; i++)
        {
            // Pushes follow each body's own local right axis, so they tilt with the car. Each call
            // starts one coroutine per push body, and _move makes up to three such calls a tick.
            StartCoroutine(Func._instance._push(_rigiPush[i], _rigiPush[i].transform.right * h, 1));
        }

    }

    IEnumerator _timeCanFlyInTheAir(float time, bool canfly)
    {
        yield return new WaitForSeconds(time);
        _usePushUp = canfly;
        yield break;
    }

    IEnumerator _jump(float time, bool jump)
    {
        yield return new WaitForSeconds(time);
        _useJump = jump;
        yield break;
    }

    /// <summary>
    /// Scale of the push applied in _move while IsHill is false; defaults to 1.
    /// </summary>
    public float _speedHill = 1;
    void _countS()
    {
        // Only horizontal distance counts: with x velocity -10 and a 0.02 s step, each tick adds
        // 0.2 to both the global and the vehicle total. _rigiPush must have at least one entry.
        Func._instance.S += Mathf.Abs(_rigiPush[0].velocity.x * Time.deltaTime);
        S += Mathf.Abs(_rigiPush[0].velocity.x * Time.deltaTime);
        Func._instance._SetSAllVehicle(NUMCAR, S);
        // At 100000 units (the popup text reads "1000 KM") the vehicle reward is paid. The paid
        // flag is set first, so later ticks skip it.
        if (S >= 100000 && Func._instance._GetVehicleRewardPaid(NUMCAR) == false)
        {
            Func._instance._SetVehicleRewardPaid(NUMCAR, 1);
            AchivementShowCTL._instance._showPopUp(GamePlayCTL._instance._pnlSelect.transform.parent, 7, GameLanguage.gameTexts.getText("Driver") + GameLanguage.gameTexts.getText("With") + "1000 KM" + GameLanguage.gameTexts.getText("V" + NUMCAR), (int)AchiveMent._CoinGetAfterDriverVehicle[NUMCAR - 1]);
            Func._instance.Coin += (int)AchiveMent._CoinGetAfterDriverVehicle[NUMCAR - 1];
            GamePlayCTL._instance._txtCoin.text = Func._instance.Coin.ToString();
        }

        // Each driver threshold is checked against the global total, so several rewards can be
        // paid in the same tick.
        for (int i = 0; i < AchiveMent._mustDriver.Length; i++)
        {
            if (Func._instance.S >= AchiveMent._mustDriver[i] && Func._instance._GetDriverRewardPaid(i) == false)
            {
                Func._instance._SetDriverRewardPaid(i, 1);
                AchivementShowCTL._instance._showPopUp(GamePlayCTL._instance._pnlSelect.transform.parent, i, GameLanguage.gameTexts.getText("Driver" + (i + 1).ToString()), (int)AchiveMent._CoinGetAfterDriver[i]);
                Func._instance.Coin += (int)AchiveMent._CoinGetAfterDriver[i];
                GamePlayCTL._instance._txtCoin.text = Func._instance.Coin.ToString();
            }
        }
    }
}
