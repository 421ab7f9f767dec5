/*
 * Handles a joint breaking on a rider body part: it plays a splat, then branches on whether the
 * object still has a FixedJoint at the callback. Without one, the part leaves the rig, spills its
 * first child as a particle effect destroyed 2 s later, marks the listed children removed, and
 * lets the rider go limp once control is lost. With one, it is only cleared from the holder list
 * and unparented.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckBreak : MonoBehaviour
{
    GameObject _effect;
    public bool _isRemove;
    public GameObject[] _Allchild;
    private CharacterCTL _char;
    void OnJointBreak(float breakForce)
    {
        if (SoundCTL._instance != null)
        {
            SoundCTL._instance._bodySplat();
        }
        if (_char == null)
        {
            _char = Func._instance.Human.GetComponent<CharacterCTL>();
        }
        if (GetComponent<FixedJoint>() == null)
        {
            if (transform.childCount != 0)
            {
                _effect = transform.GetChild(0).gameObject;
                // The effect is reparented before the part is unparented, so it stays with the rig
                // at a tenth scale.
                _effect.transform.SetParent(transform.parent);
                _effect.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                _effect.SetActive(true);
                _effect.GetComponent<ParticleSystem>().Play();
            }
            StartCoroutine(_delay());
            transform.SetParent(null);
            _char._removePart(gameObject);

            _isRemove = true;

            for (int i = 0; i < _Allchild.Length; i++)
            {
                _detach(_Allchild[i]);
            }

            if (!_char._canControl())
            {
                _char._fallDown();
            }
        }
        else
        {
            _char._removeFix(gameObject);
            transform.SetParent(null);
        }
    }
    IEnumerator _delay()
    {
        yield return new WaitForSeconds(2);
        Destroy(_effect);
        yield break;
    }
    /// <summary>
    /// Acts only on objects with a HingeJoint, and those must also carry CheckBreak.
    /// </summary>
    public void _detach(GameObject gb)
    {
        CharacterCTL _char = Func._instance.Human.GetComponent<CharacterCTL>();

        if (gb.GetComponent<HingeJoint>() != null)
        {
            if (gb.GetComponent<FixedJoint>() != null)
            {
                FixedJoint fix = gb.GetComponent<FixedJoint>();
                Destroy(fix);
            }
            _char._removePart(gb);
            gb.GetComponent<CheckBreak>()._isRemove = true;
        }
    }

}
