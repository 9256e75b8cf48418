/*
 * Holds front, outline and back color arrays plus disabled colors for a button, with no logic.
 */
using UnityEngine;

public class ColorButton : MonoBehaviour {

    public Color[] frontColor;
    public Color[] outlineColor;
    public Color[] backColor;

    public Color frontDisableColor;
    public Color backDisableColor;
}
