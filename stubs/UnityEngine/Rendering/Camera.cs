// Stand-in for Unity's Camera, written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A camera's settings; nothing is drawn. Enabled cameras on active objects are kept in the order
    /// they were enabled; `main` is the first of them tagged "MainCamera".
    /// </summary>
    public class Camera : Behaviour
    {
        // The screen ScreenPointToRay maps from, in pixels (the size the game was made for).
        private const float ScreenWidth = 1920f;
        private const float ScreenHeight = 1080f;

        private static readonly List<Camera> enabledCameras = new List<Camera>();

        [SerializeField] private float m_FieldOfView = 60f;

        /// <summary>The first enabled camera tagged "MainCamera" on an active object; null when there is none.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in enabledCameras)
                    if (c != null && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>
        /// Plain top-down mapping, as if the camera looked straight down (its rotation is ignored): the
        /// centre of a 1920 x 1080 screen is under the camera, screen x runs along world +x and screen y
        /// along world +z, and one pixel covers h * tan(m_FieldOfView / 2) / 540 world units, h being the
        /// camera's height above y = 0 (the view's half height at the ground). The ray starts at the
        /// camera's height above that ground point and points straight down.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 cam = transform.position;
            double halfFov = m_FieldOfView * 0.5 * Math.PI / 180.0;
            float unitsPerPixel = (float)(Math.Abs(cam.y) * Math.Tan(halfFov)) / (ScreenHeight * 0.5f);
            float x = cam.x + (position.x - ScreenWidth * 0.5f) * unitsPerPixel;
            float z = cam.z + (position.y - ScreenHeight * 0.5f) * unitsPerPixel;
            return new Ray(new Vector3(x, cam.y, z), new Vector3(0f, -1f, 0f));
        }

        private void OnEnable()
        {
            if (!enabledCameras.Contains(this)) enabledCameras.Add(this);
        }

        private void OnDisable()
        {
            enabledCameras.Remove(this);
        }

        private void OnDestroy()
        {
            enabledCameras.Remove(this);
        }
    }
}
