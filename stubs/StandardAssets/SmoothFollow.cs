// Replacement for the Standard Assets camera script UnityStandardAssets.Utility.SmoothFollow,
// written from its callers: keeps the camera at a distance from its target, easing to a height.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
        public float distance = 10;
        public float height = 5;
        public float heightDamping = 2;
        public bool behind = true;

        /// <summary>
        /// Behind the target's facing while behind is set, else on the side it already stands.
        /// </summary>
        void LateUpdate()
        {
            Vector3 away = behind ? target.forward * -1 : transform.position - target.position;
            away = new Vector3(away.x, 0, away.z).normalized;
            float wantedHeight = target.position.y + height;
            float currentHeight = Mathf.Lerp(transform.position.y, wantedHeight, heightDamping * Time.deltaTime);
            Vector3 position = target.position + away * distance;
            transform.position = new Vector3(position.x, currentHeight, position.z);
        }
    }
}
