/*
 * Every physics step pushes _1 up and _2 down with force F scaled by frame time.
 */
using UnityEngine;

public class Blancing : MonoBehaviour {
    public Rigidbody _1;
    public Rigidbody _2;
    public float F=100;

	void FixedUpdate () {
        StartCoroutine(Func._instance._push(_1, Vector3.up * F * Time.deltaTime, 10));
        StartCoroutine(Func._instance._push(_2, Vector3.up * -F * Time.deltaTime, 10));
	}
}
