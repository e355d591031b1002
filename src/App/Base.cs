using System.Collections;
using UnityEngine;

namespace App {
    /// <summary>
    /// One platform: its colour key from GameManager.colors and the slice cut on it. It rises into
    /// place and sinks away by moveDistance over moveTime seconds.
    /// </summary>
    public class Base : MonoBehaviour {

        public string color;
        public GameObject linkedCutSlice;
        public float moveDistance = 20f, moveTime = 0.3f;

        /// <summary>
        /// Drops the platform out of sight now and raises it back into place after the delay.
        /// </summary>
        public void Grow(float delay) {
            float y = transform.position.y;
            transform.position = new Vector3(transform.position.x, y - moveDistance, transform.position.z);
            StartCoroutine(MoveY(transform, y - moveDistance, y, delay));
        }

        /// <summary>
        /// Lowers the platform, and its linked slice with it, after the delay.
        /// </summary>
        public void Shrink(float delay) {
            StartCoroutine(MoveY(transform, transform.position.y, transform.position.y - moveDistance, delay));
            if (linkedCutSlice != null) {
                StartCoroutine(MoveY(linkedCutSlice.transform, linkedCutSlice.transform.position.y, linkedCutSlice.transform.position.y - moveDistance, delay));
            }
        }

        IEnumerator MoveY(Transform target, float fromY, float toY, float delay) {
            yield return new WaitForSeconds(delay);

            float startedLerpingTime = Time.time;
            float percentageComplete = 0;
            while (percentageComplete < 1) {
                float timeSinceStarted = Time.time - startedLerpingTime;
                percentageComplete = timeSinceStarted / moveTime;
                target.position = new Vector3(target.position.x, Mathf.Lerp(fromY, toY, percentageComplete), target.position.z);

                yield return null;
            }
        }
    }
}
