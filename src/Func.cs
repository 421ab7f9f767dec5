using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// The game state, made before anything else starts: the rider and car of this run, the chosen
/// vehicle and background, sound, distances, coins and paid rewards, and the rider poses.
/// </summary>
public class Func : MonoBehaviour
{
    public static Func _instance;
    public GameObject Human;
    public GameObject CarC;
    public int CarSelect = 1;
    public int NumBG = -1;
    public int Sound = 1;
    public bool IsGround;
    public bool IsHill;
    public float S;
    public int Coin;
    public List<JSONNode> CharacterPoses = new List<JSONNode>();
    private Dictionary<string, float> _saved = new Dictionary<string, float>();

    void Awake()
    {
        _instance = this;
        JSONNode poses = JSON.Parse(Resources.Load<TextAsset>("CharacterPose").text);
        for (int i = 0; i < poses.Count; i++)
        {
            CharacterPoses.Add(poses[i]);
        }
    }

    private float _get(string key)
    {
        float value;
        return _saved.TryGetValue(key, out value) ? value : 0;
    }

    public float _GetSAllVehicle(int n) { return _get("SVehicle" + n); }
    public void _SetSAllVehicle(int n, float s) { _saved["SVehicle" + n] = s; }

    /// <summary>Driver reward i paid.</summary>
    public bool _GetDriverRewardPaid(int i) { return _get("S1_" + i) == 1; }
    public void _SetDriverRewardPaid(int i, int paid) { _saved["S1_" + i] = paid; }

    /// <summary>Vehicle n's 1000 KM reward paid.</summary>
    public bool _GetVehicleRewardPaid(int n) { return _get("S11_" + n) == 1; }
    public void _SetVehicleRewardPaid(int n, int paid) { _saved["S11_" + n] = paid; }

    /// <summary>
    /// Adds dir to the body as a force on n frames in a row; stops once the body is gone.
    /// </summary>
    public IEnumerator _push(Rigidbody body, Vector3 dir, int n)
    {
        for (int i = 0; i < n && body != null; i++)
        {
            body.AddForce(dir);
            yield return null;
        }
    }
}
