/*
 * Starts the warn-then-fire cycle on every laser segment under this object at the same time.
 */
using DG.Tweening;
using UnityEngine;

public class EnemyLaserController : MonoBehaviour
{
    public EnemyLaserChildrenController[] laserChildrenList;
    void Start()
    {
        // Overwrites the inspector array in Start, and by default only collects active children.
        laserChildrenList = this.GetComponentsInChildren<EnemyLaserChildrenController>();
    }

    public void StartAppearing()
    {
        for (int i = 0; i < laserChildrenList.Length; i++)
        {
            laserChildrenList[i].StartAppearing();
        }
    }
}
