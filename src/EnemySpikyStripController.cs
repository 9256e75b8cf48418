using UnityEngine;

public class EnemySpikyStripController : MonoBehaviour
{
    EnemySpikesController[] enemySpikesList;

    public float delayBetweenSpikes;
    public float delayInBetweenActiveInactive;

    void Awake()
    {
        // Passing true includes inactive children. Each spike takes its Y when its sequence starts.
        enemySpikesList = this.GetComponentsInChildren<EnemySpikesController>(true);
    }
    
    void Start()
    {
        for (int i = 0; i < enemySpikesList.Length; i++)
        {
            // Staggers the spikes. With delayBetweenSpikes = 0.2, spike i starts at 0, 0.2, 0.4 s
            // and so on.
            enemySpikesList[i].StartSequenceWithInitialDelay(i*delayBetweenSpikes, delayInBetweenActiveInactive);
        }
    }
}
