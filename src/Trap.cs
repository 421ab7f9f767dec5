/*
 * Sets the linked piston's _xuong flag when a Car- or Human-tagged collider enters this trigger.
 */
using UnityEngine;

public class Trap : MonoBehaviour {

	public TrapPiston _trap;
	
	void OnTriggerEnter(Collider _other)
	{
		if(_other.gameObject.tag == "Car" || _other.gameObject.tag == "Human")
		{
			_trap._xuong = true;
		}
	}
}
