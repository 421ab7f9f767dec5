/*
 * Fills localized names into the BTN labels of this object's children. The key is a prefix chosen
 * by _type (Map, H or V) plus the child's 1-based index, so the third child of a vehicle list gets
 * the text for "V3".
 */
using UnityEngine;

public class ChangeNameBTN : MonoBehaviour
{
    public static ChangeNameBTN _instance;
    public enum TypeButton
    {
        NameMap,
        NameHuman,
        NamVehical
    }
    public TypeButton _type;
    // Use this for initialization
    void Start()
    {
        // _instance is replaced by whichever button list starts last.
        _instance = this;
        _loadName();
    }

    public void _loadName()
    {
        // Child order sets the numbering; reordering the children reorders the names.
        switch (_type)
        {
            case TypeButton.NameMap:
                {

                    for (int i = 0; i < transform.childCount; i++)
                    {
                        UILabel _txt = transform.GetChild(i).GetComponent<BTN>()._lblName;
                        _txt.text = GameLanguage.gameTexts.getText("Map" + (i + 1).ToString());
                    }
                }
                break;
            case TypeButton.NameHuman:
                {
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        UILabel _txt = transform.GetChild(i).GetComponent<BTN>()._lblName;
                        _txt.text = GameLanguage.gameTexts.getText("H" + (i + 1).ToString());
                    }
                }
                break;
            case TypeButton.NamVehical:
                {
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        UILabel _txt = transform.GetChild(i).GetComponent<BTN>()._lblName;
                        _txt.text = GameLanguage.gameTexts.getText("V" + (i + 1).ToString());
                    }
                }
                break;

        }
    }
}
