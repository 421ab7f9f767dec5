// Stand-in for the NGUI user-interface library: a label that holds its text, and the tween base
// class. Nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI
{
}

public class UILabel : MonoBehaviour
{
    public string text;
}

/// <summary>Advances its factor from 0 to 1 over duration seconds and hands each step to OnUpdate.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1;
    public float tweenFactor;

    void Update()
    {
        if (tweenFactor >= 1) return;
        tweenFactor += Time.deltaTime / duration;
        // Float steps can fall a hair short of the end.
        if (tweenFactor > 0.9999f) tweenFactor = 1;
        OnUpdate(tweenFactor, tweenFactor >= 1);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}
