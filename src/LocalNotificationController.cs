using UnityEngine;

/// <summary>
/// Both methods have empty bodies, so calls here have no effect.
/// </summary>
public class LocalNotificationController : MonoBehaviour {

    public void ResetBadgeNotification() 
    {
      
    }

    public void RegisterForLocalNotification(float time, string title, string message)
    {
       
    }
}
