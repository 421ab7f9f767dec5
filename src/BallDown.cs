/*
 * A trigger zone that drops its child balls when a collider tagged Car enters. On the first entry,
 * unless _useLoop is set, _down releases balls in six lane waves chosen by numBall, while
 * _disappear hides _hideOBj after TimeDisappear. Every later entry, and every entry in loop mode,
 * starts _downSpike instead. A ball is released by calling Ball._enableKinematic, so physics takes
 * over. Colliders tagged Gai that enter are destroyed.
 */
using System.Collections;
using UnityEngine;

public class BallDown : MonoBehaviour {
    public GameObject _hideOBj;
    public GameObject _acTiveObj;
    public Ball[] _ball;
    /// <summary>
    /// This is set when the lane sequence first starts and is never cleared, so that sequence runs
    /// at most once per instance.
    /// </summary>
    Coroutine _drop;
    public int[] Lan1= { 1, 2, 3, 4 };
    public int[] Lan2 = { 5, 6, 7, 8 };
    public int[] Lan3 = { 9, 10, 11, 12 };
    public int[] Lan4 = { 13, 14, 15, 16 };
    public int[] Lan5 = { 17, 18 };
    public int[] Lan6 = { 17, 18 };
    public float TimeSpeed;
    public float TimeDisappear;
    public bool _useLoop;
    // Use this for initialization
    void Start () {
		// Slot i takes child i, so the object needs at least _ball.Length children, each carrying
		// a Ball.
		for(int i = 0; i < (_ball.Length); i++)
        {
            _ball[i] = transform.GetChild(i).GetComponent<Ball>();
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Car" || other.gameObject.tag=="Car")
        {
            if (_drop == null&&!_useLoop)
            {
                _drop = StartCoroutine(_down(TimeSpeed));
                StartCoroutine(_disappear(TimeDisappear));
            }
            else
            {
                _drop=StartCoroutine(_downSpike(TimeSpeed));
            }
        }
        else if(other.gameObject.tag=="Gai")
            Destroy(other.gameObject);
    }
    IEnumerator _down(float time)
    {
        if(_acTiveObj!=null)
        _acTiveObj.SetActive(true);
        // With TimeSpeed 1 and all lanes filled, lane 1 drops at 1 s, lane 2 at 2 s, and so on
        // through lane 6 at 6 s.
        yield return new WaitForSeconds(time);
        for (int i=0;i< _ball.Length; i++)
        {
            for (int j = 0; j < Lan1.Length; j++)
            {
                // A number listed in several lanes is released at its first lane; releasing it
                // again in a later lane changes nothing.
                if (_ball[i].numBall == Lan1[j])
                    _ball[i]._enableKinematic();
            }
        }
        // An empty next lane skips its wait; the lanes after it still wait.
        yield return new WaitForSeconds(Lan2.Length == 0 ? 0 : time);
        for (int i = 0; i < _ball.Length; i++)
        {
            for (int j = 0; j < Lan2.Length; j++)
            {
                if (_ball[i].numBall == Lan2[j])
                    _ball[i]._enableKinematic();
            }
        }
        yield return new WaitForSeconds(Lan3.Length == 0 ? 0 : time);
        for (int i = 0; i < _ball.Length; i++)
        {
            for (int j = 0; j < Lan3.Length; j++)
            {
                if (_ball[i].numBall == Lan3[j])
                    _ball[i]._enableKinematic();
            }
        }
        yield return new WaitForSeconds(Lan4.Length == 0 ? 0 : time);
        for (int i = 0; i < _ball.Length; i++)
        {
            for (int j = 0; j < Lan4.Length; j++)
            {
                if (_ball[i].numBall == Lan4[j])
                    _ball[i]._enableKinematic();
            }
        }
        yield return new WaitForSeconds(Lan5.Length == 0 ? 0 : time);
        for (int i = 0; i < _ball.Length; i++)
        {
            for (int j = 0; j < Lan5.Length; j++)
            {
                if (_ball[i].numBall == Lan5[j])
                    _ball[i]._enableKinematic();
            }
        }
        yield return new WaitForSeconds(Lan6.Length == 0 ? 0 : time);
        for (int i = 0; i < _ball.Length; i++)
        {
            for (int j = 0; j < Lan6.Length; j++)
            {
                if (_ball[i].numBall == Lan6[j])
                    _ball[i]._enableKinematic();
            }
        }

        // _hideOBj is hidden here after the last wave as well as by _disappear, whichever comes
        // first.
        if (_hideOBj != null)
            _hideOBj.SetActive(false);
    }
    IEnumerator _disappear(float time)
    {
        yield return new WaitForSeconds(time);
        if (_hideOBj != null)
            _hideOBj.SetActive(false);
    }
    /// <summary>
    /// This ignores lanes and numbers: ball i drops after (i + 1) × time, so with time 0.5 and four
    /// balls they drop at 0.5, 1, 1.5 and 2 s.
    /// </summary>
    IEnumerator _downSpike(float time)
    {
        for(int i = 0; i < _ball.Length; i++)
        {
            yield return new WaitForSeconds(time);
            
            _ball[i]._enableKinematic();
        }
    }
}
