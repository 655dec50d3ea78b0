using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StartScreenAnimator : MonoBehaviour
{
    [SerializeField]
    private List<Graphic> startScreenGraphics;
    [SerializeField]
    private float fadeTime;

    public void FadeOut()
    {
        Fade(0f);
    }

    public void FadeIn()
    {
        Fade(1f);
    }

    private void Fade(float alpha)
    {
        foreach (Graphic graphic in startScreenGraphics)
        {
            graphic.CrossFadeAlpha(alpha, fadeTime, false);
        }
    }
}
