/*
 * Holds the sound volume, 1 by default, reachable through Instance.
 */
using UnityEngine;

namespace game
{
    public class CSoundManager : MonoBehaviour
    {
        public static CSoundManager Instance { get; private set; }
        public float sound_volume = 1f;

        void OnEnable()
        {
            Instance = this;
        }
    }
}
