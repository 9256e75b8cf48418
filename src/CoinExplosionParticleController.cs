/*
 * Configures and plays the coin particle system so it emits a given number of coins, split into
 * timed bursts of at most three.
 */
using UnityEngine;

public class CoinExplosionParticleController : MonoBehaviour {

    private ParticleSystem coinParticle;

    void Awake ()
    {
        coinParticle = GetComponent<ParticleSystem>();
    }

    public void SetParticleToTier(int amountOfCoins)
    {
        int burstMax = 3;
        // For 7 coins, burstCount is ceil(7/3) = 3, giving bursts of 3, 3 and 1 at 0, 0.1 and 0.2
        // s. For 0 coins, the burst array is empty.
        int burstCount = Mathf.CeilToInt((float)amountOfCoins / burstMax);

        int tempAmountOfCoins = 0;
        ParticleSystem.Burst[] coinBursts = new ParticleSystem.Burst[burstCount];
        for (int i = 0; i < burstCount; i++)
        {
            int remainingCoins = amountOfCoins - tempAmountOfCoins;
            int coinToBurst = Mathf.Min(remainingCoins,burstMax);
            coinBursts[i] = new ParticleSystem.Burst(i * 0.1f, coinToBurst, 1, 0.01f);
            tempAmountOfCoins += coinToBurst;
        }

        ParticleSystem.EmissionModule emission = coinParticle.emission;
        emission.enabled = true;
        emission.SetBursts(coinBursts);
        coinParticle.Play();
    }

}
