/*
 * An angry target ball that spins slowly in place with a radar shown, and never carries a costume.
 * Scanning restarts after sleep and on wake. When another target ball enters its trigger, it
 * stops, hides the radar, squashes and then resumes scanning. Any target ball it collides with is
 * switched off.
 */
using UnityEngine;
using DG.Tweening;

public class TargetBallAngry : TargetBall
{
	public GameObject radar;
	public float shotsPower = 33.0f;
	private Tween scanningTween;

	void Start()
	{
		StartScanningWithDelay(0.0f);
	}

	public override void SpawnCostume(){}

    public override void ExtraActionOnSleep()
    {
        StartScanningWithDelay(2.0f);
    }
    protected override void ExtraActionOnCollideWithOtherBall(GameObject other)
    {
        other.SetActive(false);
    }

    private void StartScanningWithDelay(float delay)
    {
        // Resets rotation first so each loop starts from the same facing. The loop started before
        // is killed, so a ball that sleeps again does not spin faster.
        transform.DORotate(new Vector3(0, 0, 0), 0.2f).OnComplete(() =>
        {
            scanningTween?.Kill();
            scanningTween = transform.DOBlendableRotateBy(new Vector3(0, 360.0f, 0), 1.5f, RotateMode.WorldAxisAdd).SetDelay(delay).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear).OnStart(() =>
            {
                radar.SetActive(true);
            });
        });
    }

	private void TurnOffDestroyMode()
	{
		StartScanningWithDelay(0.0f);
	}

	private void StartDestroyingSequence(Transform targetTransform)
	{
		// DOKill stops every tween on this transform, including the scanning loop.
		transform.DOKill();
		radar.SetActive(false);
		// Squashes over 1 s, restores scale in 0.1 s, and 1 s after the squash ends resumes
		// scanning through Invoke by name.
		transform.DOScale(new Vector3(0.5f, 1.0f, 1.5f), 1.0f).OnComplete(()=>
		{
			Invoke("TurnOffDestroyMode", 1.0f);
			transform.DOScale(Vector3.one, 0.1f);
		});
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == CONSTANTS.LAYER_TARGET_BALL)
        {
            StartDestroyingSequence(other.transform);
        }
    }
}
