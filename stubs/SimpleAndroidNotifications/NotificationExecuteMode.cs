// Stand-in for Simple Android Notifications' NotificationExecuteMode (how exactly Android times a notification).
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationExecuteMode
    {
        Exact
    }
}
