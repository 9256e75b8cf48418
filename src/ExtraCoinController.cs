/*
 * Shows a given message on the coin label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtraCoinController : MonoBehaviour
{
    public Text coinText;

    public void SetText(string message)
    {
        coinText.text = message;

    }
}
