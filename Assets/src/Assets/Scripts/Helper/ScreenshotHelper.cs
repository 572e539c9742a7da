/*
 * Component that switches itself off in Start, so Unity stops updating it.
 */
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public class ScreenshotHelper : MonoBehaviour
    {
        private static int counter;

        private void Start()
        {
            enabled = false;
        }
    }
}
