using UnityEngine;
using SimpleJSON;

/// <summary>
/// The game's texts, read from the language data file.
/// </summary>
public class GameLanguage
{
    public static GameLanguage gameTexts = new GameLanguage();
    private JSONNode _texts = JSON.Parse(Resources.Load<TextAsset>("Language").text);

    public string getText(string id)
    {
        return _texts[id].Value;
    }
}
