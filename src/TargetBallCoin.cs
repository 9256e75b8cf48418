using UnityEngine;

public class TargetBallCoin : TargetBall
{
    public CoinController coinPrefab;
    public CoinExplosionParticleController coinExplosionParticle;
    public AudioClip coinBallDropSFX;
    int extraCoinWhenDropped = 3;

    #region Abstract methods

    protected override void ExtraActionOnCollideWithPlayer() { }

    public override void ExtraActionWhenDroppedIntoHole()
    {
        // The same count sizes the particle burst, the mission score and the coins granted, so the
        // three always agree. The bonus is read here, when the run's abilities have been applied:
        // a bonus of 2 pays 3 + 2 = 5 coins per drop.
        int tier = extraCoinWhenDropped + GameManager.CoinBallExtraCoin;

        CoinExplosionParticleController coinExplosion = Instantiate(coinExplosionParticle, transform.position, coinExplosionParticle.transform.rotation);
        coinExplosion.SetParticleToTier(tier);

        EventManager.TriggerScoreEvent("MissionCollectCoin", tier);
        GameManager.ExtraCoin(tier);
        SoundManager.PlaySFXInArray(coinBallDropSFX, transform.position);
    }

    public override void SpawnCostume() { }

    protected override void ExtraActionOnCollideWithOtherBall(GameObject other) { }

    #endregion

    #region Animation events
    /// <summary>
    /// Called from an animation event, so it keeps its name and takes no parameters; each call
    /// spawns one coin and grants exactly one.
    /// </summary>
    void GiveCoins()
    {
        Instantiate(coinPrefab, transform.position, Quaternion.identity);
        GameManager.ExtraCoin(1);
    }
    #endregion
}
