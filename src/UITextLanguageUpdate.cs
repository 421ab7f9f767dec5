/*
 * Fills the attached UILabel with the GameLanguage text stored under textID, at Start and on each
 * later _changeText call.
 */
using UnityEngine;

public class UITextLanguageUpdate : MonoBehaviour
{
    public string textID;

	void Start()
    {
        _changeText();
    }
    public void _changeText()
    {
        UILabel label = GetComponent<UILabel>();
        // Objects without a UILabel are left unchanged.
        if(label == null)
        {
            return;
        }
        label.text = GameLanguage.gameTexts.getText(textID);
    }
}
