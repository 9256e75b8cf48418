/*
 * Caches the object's TrailRenderer on Awake and clears its trail on request. It does nothing when
 * no renderer is present.
 */
using UnityEngine;

public class TrailController : MonoBehaviour
{
    TrailRenderer trailRenderer;
    public Gradient[] trailColorGradient;
    public float[] trailLifeTime;
    public AnimationCurve[] trailWidth;

    void Awake()
    {
        trailRenderer = GetComponent<TrailRenderer>();
    }

    public void Clear()
    {
        if (trailRenderer != null)
            trailRenderer.Clear();
    }
}
