// Stand-in for Simple Android Notifications' NotificationIdHandler (hands out notification ids).
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>Hands out ids 1, 2, 3...; Engine.OnReset starts again at 1.</summary>
    public static class NotificationIdHandler
    {
        private static int lastId;

        static NotificationIdHandler()
        {
            Engine.OnReset += () => lastId = 0;
        }

        public static int GetNotificationId()
        {
            lastId++;
            return lastId;
        }
    }
}
