/*
 * While a Human-tagged collider stays inside, each physics step aims the crossbow at it and calls
 * for a shot.
 */
using UnityEngine;

public class BoxCross : MonoBehaviour {
    public CrossBow _cros;
    public float timeDelayForShot;
    public float TimeReloadArrow;
	private void OnTriggerStay(Collider _other)
    {
        if (_other.gameObject.tag == "Human")
        {
            _cros.rota(_other.transform);
            _cros.callShot(timeDelayForShot, TimeReloadArrow);
        }
    }
}
