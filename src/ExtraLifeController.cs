/*
 * Shows a given message on the life label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtraLifeController : MonoBehaviour
{
    public Text lifeText;
    
    public void SetText(string message)
    {
        lifeText.text = message;

    }
}
