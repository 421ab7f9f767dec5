/*
 * Builds three ChangeNameBTN lists by hand, one per TypeButton, plus a language-driven title with
 * a letter tween and a language updater on an object without a UILabel. It then runs frames and
 * checks the button labels, the title text and the finished tween.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : LevelTest
{
    [Fact]
    public void ButtonLabelsAndTextsComeFromTheLanguageFile()
    {
        // Each entry pairs a list type with its expected names. The list gets as many child
        // buttons as there are names, so the checks below read exactly that many labels.
        var lists = new[]
        {
            (ChangeNameBTN.TypeButton.NameMap, new[] { "Hills", "Factory" }),
            (ChangeNameBTN.TypeButton.NameHuman, new[] { "Dummy" }),
            (ChangeNameBTN.TypeButton.NamVehical, new[] { "Jeep", "Drone" })
        }.Select(l => (Buttons(l.Item1, l.Item2.Length), l.Item2)).ToList();
        UILabel title = Make("Title").AddComponent<UILabel>();
        title.gameObject.AddComponent<UITextLanguageUpdate>().textID = "Driver6";
        // There is no UILabel here, so the frame must still run with a UITextLanguageUpdate that
        // has nothing to set.
        Make("NoLabel").AddComponent<UITextLanguageUpdate>().textID = "Driver6";
        TweenLetters tween = title.gameObject.AddComponent<TweenLetters>();
        tween.duration = 0.1f;
        Frames(1);

        foreach ((ChangeNameBTN list, string[] names) in lists)
        {
            Assert.Equal(names, Enumerable.Range(0, names.Length).Select(i => list.transform.GetChild(i).GetComponent<BTN>()._lblName.text));
        }
        Assert.Equal("Drive 1000 KM", title.text);
        // Five frames in all make 0.1 s, the tween's duration, so the factor is exactly 1, the
        // text is whole and the label sits at zero.
        Frames(4);
        Assert.Equal(1, tween.tweenFactor);
        Assert.Equal("Drive 1000 KM", title.text);
        Assert.Equal(Vector3.zero, title.transform.localPosition);
    }

    /// <summary>
    /// Each child carries a BTN whose _lblName is a UILabel on the same object, and labels are read
    /// back by child index.
    /// </summary>
    ChangeNameBTN Buttons(ChangeNameBTN.TypeButton type, int count)
    {
        ChangeNameBTN list = Make("Buttons").AddComponent<ChangeNameBTN>();
        list._type = type;
        for (int i = 0; i < count; i++)
        {
            GameObject button = new GameObject("Button" + i);
            button.transform.SetParent(list.transform);
            button.AddComponent<BTN>()._lblName = button.AddComponent<UILabel>();
        }
        return list;
    }
}
