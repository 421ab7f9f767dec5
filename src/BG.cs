using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Background that follows the first car vertically within the localPosition band minY to _maxY.
/// </summary>
public class BG : MonoBehaviour {
    Transform _target;
    CharacterCTL _char;
    Vector3 _offset;
    public float _maxY;
    public float minY;
    public List<GameObject> _BG;
    bool _isActive;
    float _smoothCam = 10;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (_target == null)
        {
            if (CarCTL._instance == null)
                return;
            // The offset is captured once, on the first frame the car controller exists.
            _target = CarCTL._instance._car[0].transform;
            _offset = transform.position - _target.transform.position;
            _changeBG();
        }
        else
        {
            // The new y is clamped to the band, so the position never leaves it and following goes on.
            if(transform.localPosition.y<= _maxY)
            {
                if (transform.localPosition.y >= minY)
                {
                    Vector3 _targetPosition = _target.position + _offset;
                    // A Lerp factor of 10 is clamped to 1, so the y jumps straight to the target.
                    transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Clamp(Mathf.Lerp(transform.localPosition.y, _targetPosition.y * 50, _smoothCam), minY, _maxY));
                }
            }
                
        }
    }
    void _changeBG()
    {
        if (Func._instance.NumBG == -1)
            return;
        if (!_isActive)
        {
            _BG[Func._instance.NumBG].SetActive(true);
            _isActive = true;
        }
    }
}
