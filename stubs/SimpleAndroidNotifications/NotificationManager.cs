// Stand-in for Simple Android Notifications' NotificationManager (schedules Android notifications): keeps them in a list.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Shows nothing on a device; a sent notification stays in Scheduled until CancelAll.
    /// Engine.OnReset clears the list.
    /// </summary>
    public static class NotificationManager
    {
        /// <summary>The notifications sent and not cancelled, oldest first (host-facing).</summary>
        public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();

        static NotificationManager()
        {
            Engine.OnReset += Scheduled.Clear;
        }

        /// <summary>Schedules the notification; returns its id.</summary>
        public static int SendCustom(NotificationParams p)
        {
            Scheduled.Add(p);
            return p.Id;
        }

        /// <summary>Cancels every scheduled notification.</summary>
        public static void CancelAll()
        {
            Scheduled.Clear();
        }
    }
}
