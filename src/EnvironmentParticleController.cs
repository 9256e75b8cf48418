/*
 * Plays a zone-change banner. SetZone fills in the localized label. TriggerZone squashes the label
 * flat in 0.1 s, then AnimateQuad switches off the quads in steps and destroys the whole object.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class EnvironmentParticleController : MonoBehaviour
{
    public Text zoneText;
    public GameObject[] quads;
    public void TriggerZone()
    {
        zoneText.transform.DOScaleY(0, 0.1f).OnComplete(() =>
        {
            StartCoroutine("AnimateQuad");
        });
    }

    public void SetZone(int zone)
    {
        // The translated "Zone {0}" string must keep {0} for the number to appear; zone 3 gives
        // "Zone 3" in English.
        zoneText.text = string.Format(LocalizationManager.GetTranslation("Zone {0}"), zone);
    }

    /// <summary>
    /// Needs at least 11 quads: the first goes off alone, then pairs go off every 0.1 s, for 0.6 s
    /// in all.
    /// </summary>
    IEnumerator AnimateQuad()
    {
        quads[0].SetActive(false);
        yield return new WaitForSeconds(0.1f);
        quads[1].SetActive(false);
        quads[2].SetActive(false);
        yield return new WaitForSeconds(0.1f);
        quads[3].SetActive(false);
        quads[4].SetActive(false);
        yield return new WaitForSeconds(0.1f);
        quads[5].SetActive(false);
        quads[6].SetActive(false);
        yield return new WaitForSeconds(0.1f);
        quads[7].SetActive(false);
        quads[8].SetActive(false);
        yield return new WaitForSeconds(0.1f);
        quads[9].SetActive(false);
        quads[10].SetActive(false);
        yield return new WaitForSeconds(0.1f);
        // The whole object is destroyed, so the banner plays once.
        Destroy(this.gameObject);
    }

}
