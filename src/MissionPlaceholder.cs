using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// <para>File Name : MissionPlaceholder.cs.</para>
/// <para>Script used to set the mission placeholder details.</para>
/// </summary>
public class MissionPlaceholder : MonoBehaviour
{
    /// <summary>
    /// UI references for one mission slot; this type has no behaviour of its own.
    /// </summary>
    public Image progressImage;
    public Color[] progressColor;
    public Text missionDescriptionText;
    public Text[] rewardDescription;
    public GameObject[] rewardObject;
    public Text missionCountText;
}
