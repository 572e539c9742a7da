/*
 * Idle input state in which a first touch down hands control to a MoveCameraState and every other
 * touch event is ignored.
 */
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public class RuntimeState : IInputState
    {
        private const float scrollBounds = 0.05f;
        private const float scrollSpeed = 50f;

        private readonly Camera camera;

        public bool HasMoved { get; set; }

        public RuntimeState(Camera camera)
        {
            this.camera = camera;
        }

        /// <summary>
        /// Takes the HasMoved value from the state being left, as ZoomTouchState does, so the flag
        /// survives the switch back to idle.
        /// </summary>
        public RuntimeState(Camera camera, bool hasMoved)
        {
            this.camera = camera;
            HasMoved = hasMoved;
        }

        public void Initialize()
        {
        }

        public void OnFirstTouchDown(Vector2 pos, IInputStateCallback callback)
        {
            // Swaps the state through the callback; this object does no more work for that touch
            // after the swap.
            callback.SetState(new MoveCameraState(pos, camera));
        }

        public void OnFirstTouchUp(Vector2 pos, IInputStateCallback callback)
        {
        }

        public void OnFirstTouchMove(Vector2 pos, IInputStateCallback callback)
        {
        }

        public void OnSecondTouchDown(Vector2 pos, IInputStateCallback callback)
        {
        }

        public void OnSecondTouchMove(Vector2 pos, IInputStateCallback callback)
        {
        }

        public void OnSecondTouchUp(Vector2 pos, IInputStateCallback callback)
        {
        }

        public void Dispose()
        {
        }
    }
}
