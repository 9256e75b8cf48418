/*
 * Polls the attached particle system every half second once the object is enabled, and as soon as
 * neither it nor its children hold live particles, either deactivates or destroys the object, then
 * stops polling.
 */
#region

using System.Collections;
using UnityEngine;

#endregion

/// <summary>
///     This script automatically deletes the particle system when it is finished.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    /// <summary>
    /// When true the object is only deactivated, so it can be pooled and enabled again, which
    /// restarts the check from OnEnable.
    /// </summary>
    public bool OnlyDeactivate;

    private void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    private IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (!GetComponent<ParticleSystem>().IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    Destroy(gameObject);
                }

                break;
            }
        }
    }
}
