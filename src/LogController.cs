/*
 * Scrolls each log left at logSpeed world units per second and wraps it back to the right.
 */
using UnityEngine;

public class LogController : MonoBehaviour
{
    public Transform[] logList;
    public float logSpeed = 4;
    void Start()
    {
        
    }

    void Update()
    {
        for (int index = 0; index < logList.Length; index++)
        {
            Vector3 logPosition = logList[index].position;
            logPosition.x -= Time.deltaTime * logSpeed;
            // Past x = -10, a log jumps to x = 10 with a new x scale from 1 to 2.5, so it
            // re-enters from the right with a different width.
            if (logPosition.x < -10)
            {
                Vector3 scale = logList[index].localScale;
                scale.x = Random.Range(1, 2.5f);
                logList[index].localScale = scale;
                logPosition.x = 10;
            }

            logList[index].position = logPosition;
        }
    }
}
