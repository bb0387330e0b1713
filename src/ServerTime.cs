/*
 * Advances a shared static clock by unscaled frame time, but only once something has set it away
 * from MinValue.
 */
using System;
using UnityEngine;

public class ServerTime : MonoBehaviour
{
    public static DateTime Now = DateTime.MinValue;

    public void Update()
    {
        if (ServerTime.Now != DateTime.MinValue)
        {
            ServerTime.Now = ServerTime.Now.AddSeconds(Time.unscaledDeltaTime);
        }
    }
}
