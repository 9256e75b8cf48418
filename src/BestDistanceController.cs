/*
 * Holds a reference to an indicator text; Start does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestDistanceController : MonoBehaviour {
    public Text indicatorText;

    void Start () {
	
	}
	
}
