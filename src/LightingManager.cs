/*
 * Switches between two lighting setups, leaving exactly one of the gameplay and interior shop
 * lighting objects active after each call.
 */
using UnityEngine;

public class LightingManager : MonoBehaviour
{
    public GameObject gameplayLighting;
    public GameObject interiorShopLighting;

    public void TurnOnInteriorShopLighting(bool shouldTurnOn)
    {
        gameplayLighting.SetActive(!shouldTurnOn);
        interiorShopLighting.SetActive(shouldTurnOn);
    }
}
