/*
 * Picks a spawn point for an appear particle effect and instantiates the effect there on request.
 */
using UnityEngine;

public class InteriorObjectController : MonoBehaviour
{
    public Transform particleTransform;
    public ParticleSystem appearParticle;
    void Awake()
    {
        // Index 0 is this object's own transform, so index 1 is its first descendant; that child
        // is moved to this object's parent, keeping its world position, and becomes the spawn
        // parent.
        Transform[] transformList =  GetComponentsInChildren<Transform>();
        if(transformList.Length > 1)
        {
            particleTransform = transformList[1];
            particleTransform.SetParent(transform.parent.transform, true);
        }
        else
        {
            particleTransform = transformList[0];
        }
    }

    public void SpawnAppearParticle()
    {
        Instantiate(appearParticle, particleTransform);
    }
}
