// Stand-in for Unity's Camera (plain engine stand-in: renders nothing; Camera.main finds the scene's camera).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> cameras = new List<Camera>();

        static Camera()
        {
            Engine.OnReset += () => cameras.Clear();
        }

        public Camera()
        {
            cameras.Add(this);
        }

        /// <summary>
        /// The first enabled camera on an active object (no tags here, so "MainCamera" is not checked);
        /// null when there is none.
        /// </summary>
        public static Camera main
        {
            get
            {
                cameras.RemoveAll(c => c == null);
                return cameras.Find(c => c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy);
            }
        }
    }
}
