/*
 * Puts one random pooled decoration at this spawner. Awake hides the placeholder, then Start
 * parents a pooled deco here at the local origin and gives it a random yaw while keeping its x and
 * z rotation.
 */
using UnityEngine;

public class DecoSpawner : MonoBehaviour
{
    public GameObject placeholderObj;
	
    void Awake()
    {
        if (placeholderObj != null)
        {
            placeholderObj.SetActive(false);
        }
    }

	void Start ()
    {
        GameObject randomDeco = GameManager.instance.poolingManagerInstance.GetRandomPooledDeco();
        randomDeco.SetActive(true);
        // Passing false keeps the deco's local values as they are, and the position is then set to
        // this spawner's origin.
        randomDeco.transform.SetParent(transform, false);
        randomDeco.transform.localPosition = Vector3.zero;

        Vector3 angle = randomDeco.transform.localRotation.eulerAngles;
        // The float overload of Random.Range gives any yaw from 0 to 360 degrees.
        randomDeco.transform.localRotation = Quaternion.Euler(new Vector3(angle.x, Random.Range(0,360f), angle.z));
    }
}
