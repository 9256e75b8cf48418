/*
 * Adds nothing to UpgradeController; it exists only as its own component type.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinUpgradeController : UpgradeController {

}
