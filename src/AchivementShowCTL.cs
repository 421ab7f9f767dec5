using UnityEngine;

/// <summary>
/// Shows a reward popup: a copy of _popUp with the text, the coin amount and the icon of the reward.
/// </summary>
public class AchivementShowCTL : MonoBehaviour
{
    public static AchivementShowCTL _instance;
    public GameObject _popUp;
    public UILabel _lblText;
    public UILabel _lblCoin;
    /// <summary>One icon per reward index, inside _popUp.</summary>
    public GameObject[] _icons;

    void Awake()
    {
        _instance = this;
    }

    public void _showPopUp(Transform parent, int index, string text, int coin)
    {
        _lblText.text = text;
        _lblCoin.text = coin.ToString();
        for (int i = 0; i < _icons.Length; i++)
        {
            _icons[i].SetActive(i == index);
        }
        Instantiate(_popUp, parent);
    }
}
