/*
 * Plays a hit sound when this body collides with anything not tagged Car, Wheel or Human, choosing
 * the sound from the collision's relative velocity.
 */
using UnityEngine;

public class CarDmg : MonoBehaviour
{
    private Rigidbody _rigi;
    // Use this for initialization
    void Start()
    {
        _rigi = GetComponent<Rigidbody>();
    }

    void OnCollisionEnter(Collision _other)
    {
        if (_other.gameObject.tag != "Car"
            && _other.gameObject.tag != "Wheel"
            && _other.gameObject.tag != "Human"
            )
        {
            Vector2 velocity = _other.relativeVelocity;
            // The z component is dropped by the Vector2. Either axis above 2.5 gives the hard hit;
            // otherwise one between 1.7 and 2.5 gives the soft hit, so (1, 2) plays soft and (1,
            // 1) plays nothing.
            if (Mathf.Abs(velocity.x) > 2.5 || Mathf.Abs(velocity.y) > 2.5)
            {
                SoundCTL._instance._CarHit();
            }
            else if (Mathf.Abs(velocity.x) < 2.5 && Mathf.Abs(velocity.x) > 1.7 ||
                Mathf.Abs(velocity.y) < 2.5 && Mathf.Abs(velocity.y) > 1.7)
            {
                SoundCTL._instance._CarHitLow();
            }

        }
    }
}
