using UnityEngine;
using System;
using DG.Tweening;

/// <summary>
/// Bumper that reacts to collisions. A player hit shows a pooled coin effect and a quick scale
/// pulse, then boosts the player's velocity; target balls get only the pulse.
/// </summary>
public class BumperController : MonoBehaviour {
    public float enhancePlayerToPercentageOfMaxPower = 0.5f;

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.layer == CONSTANTS.LAYER_PLAYER)
        {
            // A pooled coin pickup is moved to the bumper, activated and immediately marked as
            // taken.
            CoinController effect = GameManager.instance.poolingManagerInstance.GetPooledPickup(Pickup.Type.Coin).GetComponent<CoinController>();
            effect.transform.position = transform.position;
            effect.gameObject.SetActive(true);
            effect.Taken();
            // The boost runs in the completion callback of the 0.01 second scale-up to 1.5. The
            // bumper then shrinks back to scale 1 over 0.1 seconds.
            transform.DOScale(Vector3.one * 1.5f, 0.01f).OnComplete(() => {
                other.gameObject.GetComponent<PlayerController>().EnhanceVelocityBy(enhancePlayerToPercentageOfMaxPower);
                transform.DOScale(Vector3.one, 0.1f);
            });
        }
        else if (other.gameObject.layer == CONSTANTS.LAYER_TARGET_BALL)
        {
            transform.DOScale(Vector3.one * 1.5f, 0.01f).OnComplete(() => {
                transform.DOScale(Vector3.one, 0.1f);
            });
        }
    }
}
