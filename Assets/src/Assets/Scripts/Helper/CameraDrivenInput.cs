/*
 * Turns raw touch and mouse input into calls on a swappable IInputState object that moves the
 * camera, and serves as that state's callback so it can switch states or reach the CameraHelper.
 * Start builds the CameraHelper from the inspector bounds and begins in a RuntimeState. Update
 * then reports the first two touches as down, move and up events, and reports mouse motion as
 * first-touch moves when fewer than two touches are present. States replace each other through
 * SetState, and CheckMovement lets other code ask whether a drag happened since it last asked.
 */
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public class CameraDrivenInput : MonoBehaviour, IInputStateCallback
    {
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;
        public float BasePlaneY;
        public bool EdgeScrolling;
        public float MinZoom;
        public float MaxZoom;

        public CameraHelper CameraHelper {get; private set;}

        /// <summary>
        /// Last positions reported for each touch; a Moved phase or mouse sample at the same
        /// position is not forwarded again.
        /// </summary>
        Vector3 firstInputPosition, secondInputPosition;

        private IInputState state;

        void Start ()
        {
            CameraHelper = new CameraHelper(
                camera,
                Left,
                Top,
                Right,
                Bottom,
                BasePlaneY,
                EdgeScrolling,
                MinZoom,
                MaxZoom);

            state = new RuntimeState(camera);

            // A zero offset leaves the target unchanged, but TryMoveOrtho still pulls the starting
            // position back inside the bounds.
            CameraHelper.TryMoveOrtho(transform.position, Vector3.zero);
        }

        private void Update()
        {
            int touchCount = Input.touchCount;
            // Only touches 0 and 1 are read; with three or more touches the second-touch block and
            // the mouse block are both skipped.
            if(touchCount >= 1)
            {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Began)
                {
                    OnFirstTouchDown(firstInputPosition = touch.position);
                }
                else if(touch.phase == TouchPhase.Moved && firstInputPosition != (Vector3)touch.position)
                {
                    OnFirstTouchMove(firstInputPosition = touch.position);
                }
                else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    OnFirstTouchUp(firstInputPosition = touch.position);
                }
            }

            if(touchCount == 2)
            {
                Touch touch = Input.GetTouch(1);
                if(touch.phase == TouchPhase.Began)
                {
                    OnSecondTouchDown(secondInputPosition = touch.position);
                }
                else if(touch.phase == TouchPhase.Moved && secondInputPosition != (Vector3)touch.position)
                {
                    OnSecondTouchMove(secondInputPosition = touch.position);
                }
                else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    OnSecondTouchUp(secondInputPosition = touch.position);
                }
            }
            else if(touchCount < 2)
            {
                // The mouse only ever produces first-touch moves, never down or up events, and
                // this branch runs during a single touch as well.
                var mousePosition = Input.mousePosition;
                if(mousePosition != firstInputPosition)
                {
                    OnFirstTouchMove(firstInputPosition = mousePosition);
                }
            }
        }

        public void SetState(IInputState state)
        {
            // Setting the current state again is ignored, so it isn't disposed and set up a second
            // time.
            if(this.state == state) 
                return;

            // The old state is disposed before the new one is stored and initialised; passing null
            // leaves no state, and the touch handlers below then do nothing.
            if(this.state != null)
                this.state.Dispose();

            this.state = state;

            if(state != null)
                state.Initialize();
        }

        public void OnFirstTouchDown(Vector2 pos)
        {
            if(state != null)
                state.OnFirstTouchDown(pos, this);
        }

        public void OnFirstTouchUp(Vector2 pos)
        {
            if(state != null)
                state.OnFirstTouchUp(pos, this);
        }

        public void OnFirstTouchMove(Vector2 pos)
        {
            if(state != null)
                state.OnFirstTouchMove(pos, this);
        }

        public void OnSecondTouchDown(Vector2 pos)
        {
            if(state != null)
                state.OnSecondTouchDown(pos, this);
        }

        public void OnSecondTouchMove(Vector2 pos)
        {
            if(state != null)
                state.OnSecondTouchMove(pos, this);
        }

        public void OnSecondTouchUp(Vector2 pos)
        {
            if(state != null)
                state.OnSecondTouchUp(pos, this);
        }

        public void SetEnabled(bool enabled)
        {
            this.enabled = enabled;
            // Disabling also swaps in a fresh RuntimeState, so a drag or zoom in progress is
            // dropped rather than resumed on re-enable.
            if(!enabled)
                SetState(new RuntimeState(camera));
        }

        /// <summary>
        /// HasMoved is read and then cleared, so each drag is reported once: a second call returns
        /// false until the state sets the flag again.
        /// </summary>
        public bool CheckMovement()
        {
            var result = state.HasMoved;
            state.HasMoved = false;
            return result;
        }
    }
}
