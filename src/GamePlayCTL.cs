using UnityEngine;

public class GamePlayCTL : MonoBehaviour
{
    public static GamePlayCTL _instance;
    /// <summary>The reward popups go under its parent.</summary>
    public GameObject _pnlSelect;
    public UILabel _txtCoin;
    public GameObject _pnlLose;

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Called every frame while the rider has lost control.
    /// </summary>
    public void _noWin()
    {
        _pnlLose.SetActive(true);
    }
}
