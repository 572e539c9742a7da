/*
 * Input state for dragging the camera with one finger. Every move is measured from the touch point
 * and camera position captured when the state was created, so the camera follows the finger
 * without drift from summed deltas. Lifting the finger returns to a RuntimeState that carries
 * HasMoved. A second finger starts a ZoomTouchState unless the drag has already passed the
 * threshold.
 */
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public class MoveCameraState : IInputState
    {
        private readonly Vector2 initialPosition;
        private readonly Vector3 initialCameraPosition;
        private readonly Camera camera;

        public MoveCameraState(Vector2 initialPosition, Camera camera)
        {
            this.initialPosition = initialPosition;
            this.camera = camera;
            initialCameraPosition = camera.transform.position;
        }

        #region IInputState implementation

        public void Initialize()
        {

        }

        public void OnFirstTouchDown(Vector2 pos, IInputStateCallback callback)
        {

        }

        public void OnFirstTouchUp(Vector2 pos, IInputStateCallback callback)
        {
            callback.SetState(new RuntimeState(camera, HasMoved));
        }

        public void OnFirstTouchMove(Vector2 pos, IInputStateCallback callback)
        {
            // Reassigned on every move, so the flag turns true past 25 pixels from the start and
            // false again if the finger returns within that distance.
            HasMoved = Vector2.Distance(initialPosition, pos) > 25.0f;

            // Start point minus current point: dragging right gives a negative X and moves the
            // camera left, so the scene follows the finger.
            var move = camera.ScreenToWorldPoint(new Vector3(initialPosition.x, initialPosition.y, 0))
                - camera.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0));

            // Keeps the camera's depth unchanged.
            move.z = 0;

            // Always offsets from the starting camera position, and TryMoveOrtho clamps the result
            // to the bounds.
            callback.CameraHelper.TryMoveOrtho(initialCameraPosition, move);
        }

        public void OnSecondTouchDown(Vector2 pos, IInputStateCallback callback)
        {
            if(HasMoved)
                return;

            callback.SetState(new ZoomTouchState(initialPosition, pos, camera));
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

        public bool HasMoved {get; set;}

        #endregion
    }
}
