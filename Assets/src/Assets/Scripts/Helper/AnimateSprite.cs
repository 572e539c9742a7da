/*
 * Coroutines for colour effects on tk2d sprites: a one-time cross-fade between two sprites and an
 * endless back-and-forth colour tween. Callers run them with StartCoroutine, and TweenColor never
 * ends on its own, so it has to be stopped from outside.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public static class AnimateSprite
    {
        /// <summary>
        /// Each sprite keeps the RGB it had at the start and only alpha changes: from goes from 1
        /// to 0 while to goes from 0 to 1 over time seconds after delay.
        /// </summary>
        public static IEnumerator FadeBetween(tk2dSprite from, tk2dSprite to, float delay, float time)
        {
            Color fromColor = from.color;
            Color toColor = to.color;

            from.gameObject.SetActive(true);
            to.gameObject.SetActive(true);
            // to is set to alpha 0 before the delay so it doesn't show at full strength while
            // waiting.
            to.color = new Color(toColor.r, toColor.g, toColor.b, 0);

            yield return new WaitForSeconds(delay);

            for (float t = 0; t < time; t += Time.deltaTime)
            {
                from.color = new Color(fromColor.r, fromColor.g, fromColor.b, Mathf.Lerp(1, 0, t / time));
                to.color = new Color(toColor.r, toColor.g, toColor.b, Mathf.Lerp(0, 1, t / time));
                yield return null;
            }

            from.gameObject.SetActive(false);
            // The loop stops a frame short of t = time, so the final state is set here: from is
            // hidden and to is fully opaque.
            to.color = new Color(toColor.r, toColor.g, toColor.b, 1);
        }

        /// <summary>
        /// Each half-cycle lasts time seconds; with time 1 the colour moves from from to to in one
        /// second, back in the next, and repeats.
        /// </summary>
        public static IEnumerator TweenColor(tk2dSprite sprite, Color from, Color to, float time)
        {
            sprite.color = from;
            while (true) {
                for (var t = 0.0f; t < time; t += Time.deltaTime) {
                    sprite.color = Color.Lerp(from, to, t / time);
                    yield return null;
                }
                for (var t = 0.0f; t < time; t += Time.deltaTime) {
                    sprite.color = Color.Lerp(to, from, t / time);
                    yield return null;
                }
            }
        }
    }
}
