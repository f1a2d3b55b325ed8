/*
 * Calls into an Android Java plugin class through Unity's AndroidJavaClass interop. Each method
 * reads the current activity from the static currentActivity field of
 * com.unity3d.player.UnityPlayer. It passes that activity, with any arguments, to a static method
 * on the plugin class. Start runs permission setup, then reads the time since the last session,
 * then marks this session as played and cancels a pending notification. The static methods need no
 * component instance.
 */
using UnityEngine;

public class PushNotificationService : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
        InitMyPermission();
        CheckLastTimePlayed();
        SendUpdatePlayed();
	}

    public void SendUpdatePlayed() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass alarmmanager = new AndroidJavaClass("com.Rennetra.DinoDefender.PushNotification.UnityInterface");
        // The order is fixed: the session is recorded as just played first, then the pending
        // notification is cancelled.
        alarmmanager.CallStatic("updateJustPlayed", currentActivity);
        alarmmanager.CallStatic("cancelNotification", currentActivity);
    }

    public void CheckLastTimePlayed() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass alarmmanager = new AndroidJavaClass("com.Rennetra.DinoDefender.PushNotification.UnityInterface");
        Debug.Log("pushtest gethourssincelast");
        // CallStatic<long> reads a Java long return value. The result is only logged and is not
        // kept.
        long msSinceLastPlayed = alarmmanager.CallStatic<long>("getMSSinceLastPlayed", currentActivity);
        Debug.Log("pushtest gethourssincelast:" + msSinceLastPlayed);
    }

    public static void SendStartShare(string title, string subject, string content, string extraStreamUri)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass alarmmanager = new AndroidJavaClass("com.Rennetra.DinoDefender.PushNotification.UnityInterface");
        // Arguments are passed by position, so their order and types must match the Java method.
        // The activity goes last.
        alarmmanager.CallStatic("shareStream", title, subject, content, extraStreamUri, currentActivity);
    }

    public void InitMyPermission()
    {
        Debug.Log("mypermission init my permission calling");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass alarmmanager = new AndroidJavaClass("com.Rennetra.DinoDefender.PushNotification.UnityInterface");
        alarmmanager.CallStatic("initMyPermission", currentActivity);
    }

    public static void MyPermissionLoggedInFB()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass alarmmanager = new AndroidJavaClass("com.Rennetra.DinoDefender.PushNotification.UnityInterface");
        // The same pattern as the other calls: there is no return value and the activity is the
        // only argument.
        alarmmanager.CallStatic("myPermissionSignedInFB", currentActivity);
    }

    public static void MyPermissionLoggedInGPG()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass alarmmanager = new AndroidJavaClass("com.Rennetra.DinoDefender.PushNotification.UnityInterface");
        alarmmanager.CallStatic("myPermissionSignedInGPG", currentActivity);
    }
}
