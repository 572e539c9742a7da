/*
 * Shows frames per second on a UILabel, measured by a coroutine that counts frames over each
 * interval of Frequency seconds in real time. Label must be assigned before the first interval
 * ends.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public class FpsCounter : MonoBehaviour
    {
        public float Frequency;
        public UILabel Label;

        private YieldInstruction waitInstruction;
        private int fps;

        private void Reset()
        {
            Frequency = 1;
            Label = null;
        }

        private void Start()
        {
            // Built once, so changing Frequency after Start has no effect.
            waitInstruction = new WaitForSeconds(Frequency);
            StartCoroutine(CalculateFps());
        }

        private void UpdateLabel()
        {
            Label.text = "FPS: " + fps;
        }

        private IEnumerator CalculateFps()
        {
            // Checked only between intervals; once the component is disabled the loop ends and
            // isn't restarted, since Start runs only once.
            while(enabled)
            {
                var frames = Time.frameCount;
                var time = Time.realtimeSinceStartup;

                yield return waitInstruction;

                var timeDelta = Time.realtimeSinceStartup - time;
                var frameDelta = Time.frameCount - frames;
                // Example: 58 frames over 1.02 s gives 56.86, shown as 57.
                fps = Mathf.RoundToInt(frameDelta / timeDelta);

                UpdateLabel();
            }
        }
    }
}
