/*
 * Sets up the rag-doll rider. It reads the pose for the selected vehicle from Func's pose list,
 * applies the part angles and hinge spring targets, spawns the car through CreateObj and ties
 * hands, feet or seat to car parts with breakable fixed joints. Other scripts then query it:
 * _canControl reports whether the rider still holds on, and percentSafety gives the share of
 * hinges left. As joints break, _removePart and _removeFix null out entries, which changes those
 * counts. Start needs the parent's CreateObj and a pose whose Vehicle matches CarSelect.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using SimpleJSON;

public class CharacterCTL : MonoBehaviour
{
    public int numChar;
    public bool _useKinematic;
    /// <summary>
    /// The code uses fixed slots here: 0 is Spine1 and the seat contact, 4 and 6 the arm ends, 9
    /// and 12 the feet, matching the names in _applyPose.
    /// </summary>
    public List<GameObject> _humanPart;
    /// <summary>
    /// Broken hinges become null rather than being removed, so index i still pairs with
    /// _floatSpring[i] and with Data's break tables.
    /// </summary>
    public List<HingeJoint> _hingePart;
    private float _mass;
    private CreateObj _creObj;
    private CarCTL _car;
    /// <summary>
    /// Rider-to-car joints created by _fixj; broken ones become null.
    /// </summary>
    public List<FixedJoint> _fixJointHolder;
    private List<float> _floatSpring = new List<float>();
    [System.NonSerialized]
    public Vector3 _posiCar;
    [System.NonSerialized]
    public Vector3 _posiHuman;

    void Awake()
    {

    }

    void Start()
    {
        _creObj = transform.parent.GetComponent<CreateObj>();

        _settingHuman(true);
    }



    /// <summary>
    /// Sums the mass of the parts still present; returns 0 when all are gone. Each remaining part
    /// needs a Rigidbody.
    /// </summary>
    public float _massHuman()
    {
        _mass = 0;
        for (int i = 0; i < _humanPart.Count; i++)
        {
            if (_humanPart[i] != null)
            {
                _mass += _humanPart[i].GetComponent<Rigidbody>().mass;
            }
        }
        return _mass;
    }

    /// <summary>
    /// Matches by object name, so a hinge on any object with the same name is cleared too.
    /// </summary>
    public void _removePart(GameObject gb)
    {
        for (int i = 0; i < _hingePart.Count; i++)
        {
            if (_hingePart[i] != null && gb.name == _hingePart[i].gameObject.name)
            {
                _hingePart[i] = null;
            }
        }
    }

    /// <summary>
    /// True only while hinge slot 1 survives and at least one car joint remains. With 4 holder
    /// joints and 3 broken, j is 3 and control stays; with all 4 broken, j equals Count and the
    /// result is false. An empty holder list also gives false.
    /// </summary>
    public bool _canControl()
    {
        int j = 0;
        for (int i = 0; i < _fixJointHolder.Count; i++)
        {
            if (_fixJointHolder[i] == null)
            {
                j++;
            }
        }
        if (_hingePart[1] != null && j != _fixJointHolder.Count)
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// Makes the body go limp: springs are turned off and every fixed joint on a part is destroyed.
    /// The holder list keeps the references, and Unity reports destroyed components as null, so
    /// _canControl then counts them as broken.
    /// </summary>
    public void _fallDown()
    {
        for (int i = 0; i < _humanPart.Count; i++)
        {
            if (_humanPart[i] != null)
            {
                if (_humanPart[i].GetComponent<HingeJoint>() != null)
                {
                    _humanPart[i].GetComponent<HingeJoint>().useSpring = false;
                }
                if (_humanPart[i].GetComponent<FixedJoint>() != null)
                {
                    Destroy(_humanPart[i].GetComponent<FixedJoint>());
                }
            }
        }
    }

    /// <summary>
    /// Break force and torque both equal F, which callers take from the car's _breakForceHolder cut
    /// to int. Adding the joint to the list lets _canControl count it.
    /// </summary>
    void _fixj(GameObject _gb, Rigidbody _rigi, int F)
    {
        FixedJoint fix = _gb.AddComponent<FixedJoint>();
        fix.connectedBody = _rigi;
        fix.breakTorque = fix.breakForce = F;
        fix.enablePreprocessing = false;
        _addToListFixJoint(fix);
    }

    void _addHinge(GameObject _gb, Rigidbody _rigi, int F)
    {
        HingeJoint hinge = _gb.AddComponent<HingeJoint>();
        hinge.connectedBody = _rigi;
        hinge.axis = new Vector3(0, 0, 1);
        hinge.breakTorque = hinge.breakForce = F;
        hinge.enablePreprocessing = false;
    }

    /// <summary>
    /// Pushes only slot 0, which must still exist.
    /// </summary>
    public void _pushAllPart(Vector3 dir)
    {
        StartCoroutine(Func._instance._push(_humanPart[0].GetComponent<Rigidbody>(), dir, 5));
    }

    /// <summary>
    /// Pushes every remaining part, skipping null slots.
    /// </summary>
    public void _pushAllPart2(Vector3 dir)
    {
        foreach (var item in _humanPart)
        {
            if (item != null)
            {
                Rigidbody _rigi = item.GetComponent<Rigidbody>();
                StartCoroutine(Func._instance._push(_rigi, dir, 2));
            }
        }
    }

    public void _settingHuman(bool withCar)
    {
        // _applyPose appends 12 values on every call. Repeated calls grow the list, but only the
        // first 12 are read.
        _applyPose(_getNode());
        // With the car, hinge break limits come from Data's tables by hinge index. Without it,
        // they are set to 1e14.
        if (withCar)
        {
            for (int i = 0; i < _hingePart.Count; i++)
            {
                HingeJoint hinge = _hingePart[i];
                JointSpring _spr = hinge.spring;
                _spr.targetPosition = _floatSpring[i];
                hinge.spring = _spr;
                hinge.enableCollision = true;
                hinge.breakForce = Data.BreakForcePart[i];
                hinge.breakTorque = Data.BreakTorquePart[i];
                // A value of -1 in the pose marks a joint with no spring.
                if (_floatSpring[i] == -1)
                {
                    hinge.useSpring = false;
                }
            }

            // The car is created here, so the pose's local positions are applied to car and rider
            // after creation, and only then are they joined.
            GameObject car = _creObj._car();
            car.transform.localPosition = _posiCar;
            Func._instance.CarC = car;
            _car = car.transform.GetComponent<CarCTL>();
            transform.localPosition = _posiHuman;
            _setFixjoint(_car);
        }
        else
        {
            for (int i = 0; i < _hingePart.Count; i++)
            {
                HingeJoint hinge = _hingePart[i];
                JointSpring _spr = hinge.spring;
                _spr.targetPosition = _floatSpring[i];
                hinge.spring = _spr;
                hinge.enableCollision = true;
                hinge.breakForce = 1e14f; hinge.breakTorque = 1e14f;
                if (_floatSpring[i] == -1)
                {
                    hinge.useSpring = false;
                }
            }
        }
    }


    private void _addToListFixJoint(FixedJoint fix)
    {
        _fixJointHolder.Add(fix);
    }

    /// <summary>
    /// Matches by object name, like _removePart.
    /// </summary>
    public void _removeFix(GameObject gb)
    {
        for (int i = 0; i < _fixJointHolder.Count; i++)
        {
            if (_fixJointHolder[i] != null && gb.name == _fixJointHolder[i].gameObject.name)
            {
                _fixJointHolder[i] = null;
            }
        }
    }

    /// <summary>
    /// For each holder name on the car, scans every car part and fixes the matching rider slots to
    /// that part's Rigidbody. Holders {"Hand", "Seat"} with one Hand part and one Seat part give
    /// three joints: slots 4 and 6 to the hand part, slot 0 to the seat. A holder with no matching
    /// part adds nothing.
    /// </summary>
    public void _setFixjoint(CarCTL _car)
    {

        for (int i = 0; i < _car._holder.Length; i++)
        {
            for (int j = 0; j < _car._car.Length; j++)
            {
                CarPart _carPart = _car._car[j].GetComponent<CarPart>();
                // Car objects without CarPart are skipped.
                if (_carPart == null) { continue; }
                if (_carPart._part == CarPart._partCar.Hand && _car._holder[i] == "Hand")
                {
                    _fixj(_humanPart[4], _car._car[j].GetComponent<Rigidbody>(), (int)_car._breakForceHolder);

                    _fixj(_humanPart[6], _car._car[j].GetComponent<Rigidbody>(), (int)_car._breakForceHolder);

                }
                if (_carPart._part == CarPart._partCar.Foot && _car._holder[i] == "Foot")
                {
                    _fixj(_humanPart[9], _car._car[j].GetComponent<Rigidbody>(), (int)_car._breakForceHolder);

                    _fixj(_humanPart[12], _car._car[j].GetComponent<Rigidbody>(), (int)_car._breakForceHolder);

                }
                if (_carPart._part == CarPart._partCar.Seat && _car._holder[i] == "Seat")
                {
                    _fixj(_humanPart[0], _car._car[j].GetComponent<Rigidbody>(), (int)_car._breakForceHolder);

                }
                if (_carPart._part == CarPart._partCar.Hand_Foot && _car._holder[i] == "Hand_Foot")
                {
                    _fixj(_humanPart[4], _car._car[j].GetComponent<Rigidbody>(), (int)_car._breakForceHolder);

                    _fixj(_humanPart[6], _car._car[j].GetComponent<Rigidbody>(), (int)_car._breakForceHolder);

                    _fixj(_humanPart[9], _car._car[j].GetComponent<Rigidbody>(), (int)_car._breakForceHolder);

                    _fixj(_humanPart[12], _car._car[j].GetComponent<Rigidbody>(), (int)_car._breakForceHolder);
                }
                if (_carPart._part == CarPart._partCar.Seat_Foot && _car._holder[i] == "Seat_Foot")
                {
                    _fixj(_humanPart[0], _car._car[j].GetComponent<Rigidbody>(), (int)_car._breakForceHolder);

                    _fixj(_humanPart[9], _car._car[j].GetComponent<Rigidbody>(), (int)_car._breakForceHolder);

                    _fixj(_humanPart[12], _car._car[j].GetComponent<Rigidbody>(), (int)_car._breakForceHolder);

                }
            }
        }
        // Kinematic state is set last, for the rider and the car together, from _useKinematic.
        _setKinematic(_useKinematic, _car);
    }

    /// <summary>
    /// Every _humanPart entry must be non-null and carry a Rigidbody here.
    /// </summary>
    private void _setKinematic(bool _is, CarCTL _car)
    {
        for (int i = 0; i < this._humanPart.Count; i++)
        {
            this._humanPart[i].GetComponent<Rigidbody>().isKinematic = _is;
        }
        _car._setKinematic(_is);
    }

    private bool _checkFixjoint(GameObject gb)
    {
        return gb.GetComponent<FixedJoint>() != null;
    }

    private void _applyPose(JSONNode node)
    {
        // A null node from _getNode fails on the first lookup. Every entry must be in "x:y:z"
        // form.
        _posiHuman = _stringToVector3(node["PosiCharacter"].Value);
        _posiCar = _stringToVector3(node["PosiCar"].Value);

        _humanPart[0].transform.localEulerAngles = _stringToVector3(node["Spine1"].Value);
        _humanPart[1].transform.localEulerAngles = _stringToVector3(node["Spine2"].Value);
        _humanPart[2].transform.localEulerAngles = _stringToVector3(node["Head"].Value);
        _humanPart[3].transform.localEulerAngles = _stringToVector3(node["ArmL1"].Value);
        _humanPart[4].transform.localEulerAngles = _stringToVector3(node["ArmL2"].Value);
        _humanPart[5].transform.localEulerAngles = _stringToVector3(node["ArmR1"].Value);
        _humanPart[6].transform.localEulerAngles = _stringToVector3(node["ArmR2"].Value);
        _humanPart[7].transform.localEulerAngles = _stringToVector3(node["LegL"].Value);
        _humanPart[8].transform.localEulerAngles = _stringToVector3(node["LegL2"].Value);
        _humanPart[9].transform.localEulerAngles = _stringToVector3(node["FootL"].Value);
        _humanPart[10].transform.localEulerAngles = _stringToVector3(node["LegR"].Value);
        _humanPart[11].transform.localEulerAngles = _stringToVector3(node["LegR2"].Value);
        _humanPart[12].transform.localEulerAngles = _stringToVector3(node["FootR"].Value);

        // Only z is kept as the spring target. _floatSpring[0] holds Spine2Z and pairs with
        // _hingePart[0], and so on down to FootRZ at index 11.
        _floatSpring.Add(_stringToVector3(node["Spine2Z"].Value).z);
        _floatSpring.Add(_stringToVector3(node["HeadZ"].Value).z);
        _floatSpring.Add(_stringToVector3(node["ArmL1Z"].Value).z);
        _floatSpring.Add(_stringToVector3(node["ArmL2Z"].Value).z);
        _floatSpring.Add(_stringToVector3(node["ArmR1Z"].Value).z);
        _floatSpring.Add(_stringToVector3(node["ArmR2Z"].Value).z);
        _floatSpring.Add(_stringToVector3(node["LegLZ"].Value).z);
        _floatSpring.Add(_stringToVector3(node["LegL2Z"].Value).z);
        _floatSpring.Add(_stringToVector3(node["FootLZ"].Value).z);
        _floatSpring.Add(_stringToVector3(node["LegRZ"].Value).z);
        _floatSpring.Add(_stringToVector3(node["LegR2Z"].Value).z);
        _floatSpring.Add(_stringToVector3(node["FootRZ"].Value).z);
    }

    private JSONNode _getNode()
    {
        // Returns the first pose whose Vehicle equals CarSelect, or null if none matches.
        for (int i = 0; i < Func._instance.CharacterPoses.Count; i++)
        {
            JSONNode js = Func._instance.CharacterPoses[i];
            if (js["Vehicle"].AsInt == Func._instance.CarSelect)
            {
                return js;
            }
        }
        return null;
    }

    /// <summary>
    /// Expects "x:y:z", e.g. "0:1.5:-90" gives (0, 1.5, -90), with a dot as the decimal separator
    /// whatever the device's culture.
    /// </summary>
    private Vector3 _stringToVector3(string s)
    {
        return new Vector3(float.Parse(s.Split(':')[0], CultureInfo.InvariantCulture), float.Parse(s.Split(':')[1], CultureInfo.InvariantCulture), float.Parse(s.Split(':')[2], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Share of hinge slots not yet broken, from 0 to 100: 9 of 12 left gives 75. An empty list
    /// makes the float sum 0/0, which is NaN.
    /// </summary>
    public float percentSafety()
    {
        float attached = 0;
        for (int i = 0; i < _hingePart.Count; i++)
        {
            if (_hingePart[i] != null)
            {
                attached++;
            }
        }
        return 100 * attached / _hingePart.Count;
    }
}
