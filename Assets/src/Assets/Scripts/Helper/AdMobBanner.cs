/*
 * Shows a banner ad on Android through a Java class reached with AndroidJavaClass, asks for a new
 * banner on a fixed interval, and turns itself off once a test on the player model's Code1, Code2
 * and Code3 values comes out true. The Start coroutine first waits for
 * SerializationHelper.PlayerModel to exist and runs the test once. It then sets up the Java side
 * and loops, asking for a banner every refresh seconds and repeating the test on each pass.
 * DisableAds lets other code run the same test on demand.
 */
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public class AdMobBanner : MonoBehaviour
    {
        private const string publisherId = "YOUR_ADMOB_AD_UNIT_ID";
        private const string testDeviceId = "YOUR_TEST_DEVICE_ID";
        /// <summary>
        /// Seconds between createBanner calls in the Start loop.
        /// </summary>
        private const float refresh = 60;

        private AndroidJavaClass plugin;

        private System.Collections.IEnumerator Start()
        {
            while (SerializationHelper.PlayerModel == null)
            {
                yield return new WaitForSeconds(1);
            }

            // Code1 + Code2 / Code3 parses as Code1 + (Code2 / Code3), and Code3 is tested first
            // so the division never has a zero divisor.
            if (SerializationHelper.PlayerModel.Code3 != 0
                && SerializationHelper.PlayerModel.Code1 + SerializationHelper.PlayerModel.Code2 / SerializationHelper.PlayerModel.Code3 == 77)
            {
                enabled = false;
                yield break;
            }

            yield return new WaitForSeconds(5);

            // If creating the class or calling initialize throws, plugin is set back to null and
            // the refresh loop below never runs.
            try
            {
                plugin = new AndroidJavaClass("com.RalmeNo.oCraft.AdController");
                plugin.CallStatic("initialize", publisherId);
            }
            catch (System.Exception e)
            {
                plugin = null;
                Debug.LogError("AdMob " + e);
            }

            // Created once and yielded on every pass, so the loop makes no new wait object each
            // time.
            var waitForSeconds = new WaitForSeconds(refresh);

            var model = SerializationHelper.PlayerModel;
            while (plugin != null)
            {
                if (model.Code3 != 0 && model.Code1 + model.Code2 / model.Code3 == 77)
                {
                    plugin.CallStatic("disable");
                    enabled = false;
                    yield break;
                }

                plugin.CallStatic("createBanner", null);
                yield return waitForSeconds;
            }
        }

        /// <summary>
        /// Acts only after Start has created the plugin; with no plugin or no player model it does
        /// nothing.
        /// </summary>
        public void DisableAds()
        {
            var serializationHelper = SerializationHelper.PlayerModel;
            if (plugin == null || serializationHelper == null)
                return;

            if (serializationHelper.Code3 != 0
                && serializationHelper.Code1 + serializationHelper.Code2 / serializationHelper.Code3 == 77)
                plugin.CallStatic("disable");
        }
    }
}
