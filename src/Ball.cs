/*
 * A physics ball that reacts when it hits an object tagged Human: it can zero that object's
 * HingeJoint break limits so the joint gives way, and it can spawn an explosion effect and then
 * destroy itself. Its Rigidbody's isKinematic is cleared only through _enableKinematic, which
 * BallDown calls to drop it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ball : MonoBehaviour {

    public int numBall;
    public GameObject _pati;
    public bool _useSpeed;
    public float speed;
    public bool _useBoom = true;
    public bool _useFallDown =true;
    Rigidbody _rigi;

    CharacterCTL _char;
    // Use this for initialization
    void Start () {
        // This overwrites any inspector value, and if the prefab is missing, Kaboom returns
        // without spawning the effect or destroying the ball.
        _pati = Resources.Load("BoomEF") as GameObject;
        _rigi = GetComponent<Rigidbody>();
    }
    /// <summary>
    /// Before Start has cached the Rigidbody, this returns without effect.
    /// </summary>
    public void _enableKinematic()
    {
        if (_rigi == null)
            return;
        _rigi.isKinematic = false;
    }
	// Update is called once per frame
	void Update () {
		// While enabled, this starts a new push coroutine on every frame, with force speed along
		// x.
		if(_useSpeed)
            StartCoroutine(Func._instance._push(_rigi, new Vector3(1 * speed, 0), 2));
	}
    void OnCollisionEnter(Collision other)
    {
        if (Func._instance.Human == null)
            return;
        if (_char == null)
            _char = Func._instance.Human.GetComponent<CharacterCTL>();

        if (other.gameObject.tag=="Human")
        {
            if (_useFallDown)
            {
                if (other.gameObject.GetComponent<HingeJoint>() != null)
                {
                    // Zero limits make the joint break under any load on a later physics step.
                    other.gameObject.GetComponent<HingeJoint>().breakTorque = 0.0f;
                    other.gameObject.GetComponent<HingeJoint>().breakForce = 0.0f;
                }
            }
            if (_useBoom)
                Kaboom();
        }
    }
    void Kaboom()
    {
        if (_pati == null)
            return;
        GameObject _splash = Instantiate(_pati, this.transform.position, Quaternion.identity);
        // Parenting the effect to the ball means it is removed too when the ball is destroyed 0.2
        // s later.
        _splash.transform.SetParent(transform);
        StartCoroutine(_destroy(this.gameObject, 0.2f));
    }
    IEnumerator _destroy(GameObject gb, float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(gb);
    }
}
