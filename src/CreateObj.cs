using UnityEngine;

/// <summary>
/// On the level's root: makes the rider and the chosen vehicle from their templates, as children.
/// </summary>
public class CreateObj : MonoBehaviour
{
    public GameObject _human;
    /// <summary>Vehicle number n is at n - 1.</summary>
    public GameObject[] _cars;

    void Awake()
    {
        Func._instance.Human = Instantiate(_human, transform);
    }

    public GameObject _car()
    {
        return Instantiate(_cars[Func._instance.CarSelect - 1], transform);
    }
}
