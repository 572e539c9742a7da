/*
 * Two-finger zoom state that tracks both touch positions and sets the camera zoom from how far
 * their distance has changed. Zoom equals the factor read at construction plus the change in
 * distance divided by 200, clamped to the CameraHelper limits, after which TryMoveOrtho is called
 * with the camera's current position. Lifting either finger returns to RuntimeState and carries
 * HasMoved over.
 */
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public class ZoomTouchState : IInputState
    {
        private Vector2 position1;
        private Vector2 position2;

        /// <summary>
        /// Reference distance that offsets are measured from; it is reset whenever a finger goes
        /// down again.
        /// </summary>
        private float initialDistance;

        private readonly Camera camera;
        private readonly tk2dCamera tk2dCamera;
        private readonly float initialZoomFactor;

        public bool HasMoved { get; set; }

        public ZoomTouchState(Vector2 position1, Vector2 position2, Camera camera)
        {
            this.position1 = position1;
            this.position2 = position2;
            initialDistance = Vector2.Distance(position1, position2);

            this.camera = camera;

            tk2dCamera = camera.GetComponent<tk2dCamera>();
            // Read once, so every later zoom in this state is relative to the zoom at the moment
            // it began.
            initialZoomFactor = camera.GetComponent<tk2dCamera>().ZoomFactor;
        }

        public void Initialize()
        {
        }

        public void OnFirstTouchDown(Vector2 pos, IInputStateCallback callback)
        {
            position1 = pos;
            initialDistance = Vector2.Distance(position1, position2);

            ProcessMove(callback);
        }

        public void OnFirstTouchUp(Vector2 pos, IInputStateCallback callback)
        {
            // Either finger lifting ends the zoom; the remaining touch gets an idle state.
            callback.SetState(new RuntimeState(camera, HasMoved));
        }

        public void OnFirstTouchMove(Vector2 pos, IInputStateCallback callback)
        {
            position1 = pos;
            ProcessMove(callback);
        }

        public void OnSecondTouchDown(Vector2 pos, IInputStateCallback callback)
        {
            position2 = pos;
            initialDistance = Vector2.Distance(position1, position2);

            ProcessMove(callback);
        }

        public void OnSecondTouchMove(Vector2 pos, IInputStateCallback callback)
        {
            position2 = pos;
            ProcessMove(callback);
        }

        public void OnSecondTouchUp(Vector2 pos, IInputStateCallback callback)
        {
            callback.SetState(new RuntimeState(camera, HasMoved));
        }

        public void Dispose()
        {
        }

        private void ProcessMove(IInputStateCallback callback)
        {
            // zoom 
            float distance = Vector2.Distance(position1, position2);

            // Set once the two touches are more than 25 units apart and never cleared in this
            // state.
            if (distance > 25f) {
                HasMoved = true;
            }

            float offset = distance - initialDistance;

            var cameraHelper = callback.CameraHelper;
            // With a starting zoom of 1 and a reference distance of 100, spreading to 300 gives 1
            // + 200/200 = 2, and pinching to 0 gives 0.5, each then clamped.
            tk2dCamera.ZoomFactor = Mathf.Clamp(initialZoomFactor + (offset / 200f), callback.CameraHelper.MinZoom,
                                                callback.CameraHelper.MaxZoom);
            cameraHelper.TryMoveOrtho(camera.transform.position, Vector3.zero);
        }
    }
}
