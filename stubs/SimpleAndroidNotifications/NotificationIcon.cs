// Stand-in for Simple Android Notifications' NotificationIcon (the small icon of a notification).
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Heart
    }
}
