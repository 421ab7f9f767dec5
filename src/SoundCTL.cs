/*
 * Plays hit and splat clips as one-shots on one shared AudioSource, reached through the static
 * _instance set in Awake, and keeps the source's mute flag in step with Func.Sound.
 */
using UnityEngine;

public class SoundCTL : MonoBehaviour
{
    public static SoundCTL _instance;
    public AudioSource _SoundSource;
    public AudioClip _carHit;
    public AudioClip _carHitLow;
    public AudioClip _splat;
    /// <summary>The saw clip that TrapMoveLoop loops.</summary>
    public AudioClip _soundCuaMay;

    void Awake()
    {
        _instance = this;
        // Sets mute before the first frame, so Func._instance must already exist here.
        Update();
    }

    /// <summary>Mute follows Func.Sound (1 is on).</summary>
    void Update()
    {
        _SoundSource.mute = Func._instance.Sound != 1;
    }

    public void _CarHit()
    {
        _SoundSource.PlayOneShot(_carHit);
    }

    public void _CarHitLow()
    {
        _SoundSource.PlayOneShot(_carHitLow);
    }

    public void _bodySplat()
    {
        _SoundSource.PlayOneShot(_splat);
    }
}
