/*
 * Sets the UIRoot's manual height every frame from the screen's aspect. Landscape uses TargetWidth
 * itself, and portrait scales it by height/width.
 */
using UnityEngine;

namespace Assets.Scripts.Helper
{
    [ExecuteInEditMode, RequireComponent(typeof(UIRoot))]
    public class AdjustHeight : MonoBehaviour
    {
        public int TargetWidth;

        private UIRoot mRoot;

        private void Awake()
        {
            mRoot = GetComponent<UIRoot>();
        }

        private void Update()
        {
            var width = Screen.width;
            var height = Screen.height;

            // Example: TargetWidth 640 on a 1080x1920 screen gives round(640 × 1.778) = 1138; a
            // square screen takes this branch and gets 640.
            mRoot.manualHeight = width > height ? TargetWidth : Mathf.RoundToInt(TargetWidth * ((float)height / width));
        }
    }
}
