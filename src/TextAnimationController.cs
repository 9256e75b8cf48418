/*
 * Stretches the first TextFx action's delay progression with text length; for example, 68
 * characters give a range of 0 to 3 seconds.
 */
using UnityEngine;
using TextFx;

public class TextAnimationController : MonoBehaviour
{
    void Start()
    {
        var aTextFxUGUI = GetComponent<TextFxUGUI>();
        aTextFxUGUI.AnimationManager.GetAnimation(0).GetAction(0).m_delay_progression.SetEased(0f, aTextFxUGUI.text.Length / 34f * 1.5f);
    }
}
