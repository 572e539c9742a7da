/*
 * Contracts for a touch-input state machine, where each state gets down, move and up events with
 * positions for a first and a second touch. A state can swap in its successor through the
 * callback, which also supplies the camera helper.
 */
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public interface IInputState
    {
        bool HasMoved { get; set; }

        void Initialize();
        void OnFirstTouchDown(Vector2 pos, IInputStateCallback callback);
        void OnFirstTouchUp(Vector2 pos, IInputStateCallback callback);
        void OnFirstTouchMove(Vector2 pos, IInputStateCallback callback);
        void OnSecondTouchDown(Vector2 pos, IInputStateCallback callback);
        void OnSecondTouchMove(Vector2 pos, IInputStateCallback callback);
        void OnSecondTouchUp(Vector2 pos, IInputStateCallback callback);
        void Dispose();
    }

    public interface IInputStateCallback
    {
        CameraHelper CameraHelper { get; }
        void SetState(IInputState state);
    }
}
