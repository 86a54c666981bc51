// Stand-in for the screen fade asset of the Oculus player rig (OVRScreenFade).
// Nothing is drawn; the fade level is kept for a test to read.
using UnityEngine;

public class OVRScreenFade : MonoBehaviour
{
    // Seconds a full fade takes.
    public float fadeTime = 2.0f;

    // 0 is clear, 1 is black.
    public float currentAlpha { get; private set; }

    float targetAlpha;

    // Darkens to black over fadeTime seconds.
    public void FadeOut()
    {
        targetAlpha = 1f;
    }

    // Clears over fadeTime seconds.
    public void FadeIn()
    {
        targetAlpha = 0f;
    }

    void Update()
    {
        if (currentAlpha == targetAlpha)
        {
            return;
        }
        float step = fadeTime > 0f ? Time.deltaTime / fadeTime : 1f;
        if (currentAlpha < targetAlpha)
        {
            currentAlpha = System.Math.Min(currentAlpha + step, targetAlpha);
        }
        else
        {
            currentAlpha = System.Math.Max(currentAlpha - step, targetAlpha);
        }
    }
}
