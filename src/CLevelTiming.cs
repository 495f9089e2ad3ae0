using UnityEngine;
using System.Collections;

namespace game
{
    /// <summary>
    /// The level clock: it counts in Update and stands while the freeze pause is on.
    /// </summary>
    public class CLevelTiming : MonoBehaviour
    {
        public static CLevelTiming Instance { get; private set; }
        public float level_time;
        bool is_freeze;

        void OnEnable()
        {
            Instance = this;
        }

        void Update()
        {
            if (!is_freeze) {
                level_time += Time.deltaTime;
            }
        }

        public IEnumerator setFreezePause(bool _pause)
        {
            is_freeze = _pause;
            yield break;
        }
    }
}
