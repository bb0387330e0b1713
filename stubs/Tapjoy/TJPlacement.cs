// Stand-in for the Tapjoy SDK's TJPlacement (an ad placement). Plain stand-in: a placement has content after it is requested; shown content plays through on the next frame (placements named "Video..." hold a video that reports completion), then is dismissed.
using UnityEngine;

namespace TapjoyUnity
{
    public class TJPlacement
    {
        public delegate void OnContentReadyHandler(TJPlacement placement);
        public delegate void OnContentDismissHandler(TJPlacement placement);
        public delegate void OnVideoErrorHandler(TJPlacement placement, string errorMessage);

        public static event OnContentReadyHandler OnContentReady;
        public static event OnContentDismissHandler OnContentDismiss;
        public static event OnVideoErrorHandler OnVideoError;

        private readonly string name;
        private bool hasContent;

        static TJPlacement()
        {
            Engine.OnReset += reset;
        }

        private TJPlacement(string name)
        {
            this.name = name;
        }

        public static TJPlacement CreatePlacement(string placementName)
        {
            return new TJPlacement(placementName);
        }

        /// <summary>
        /// Closes content on screen. Shown content covers the game and plays through within one
        /// frame, so the game never has content on screen to close: nothing to do.
        /// </summary>
        public static void DismissContent()
        {
        }

        public string GetName()
        {
            return name;
        }

        public void RequestContent()
        {
            Engine.Post(() =>
            {
                hasContent = true;
                if (OnContentReady != null)
                    OnContentReady(this);
            });
        }

        public bool IsContentAvailable()
        {
            return hasContent;
        }

        public bool IsContentReady()
        {
            return hasContent;
        }

        /// <summary>Shows the content (used up by showing); nothing happens without content.</summary>
        public void ShowContent()
        {
            if (!hasContent)
                return;

            hasContent = false;
            Engine.Post(() =>
            {
                if (name.StartsWith("Video"))
                    Tapjoy.RaiseVideoComplete();
                if (OnContentDismiss != null)
                    OnContentDismiss(this);
            });
        }

        private static void reset()
        {
            OnContentReady = null;
            OnContentDismiss = null;
            OnVideoError = null;
        }
    }
}
