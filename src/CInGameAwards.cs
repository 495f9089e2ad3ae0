/*
 * Counts how often each award name has been reported; Instance is the last copy enabled.
 */
using UnityEngine;
using System.Collections.Generic;

namespace game
{
    public class CInGameAwards : MonoBehaviour
    {
        public static CInGameAwards Instance { get; private set; }
        public Dictionary<string, int> progress = new Dictionary<string, int>();

        void OnEnable()
        {
            Instance = this;
        }

        public void addProgress(string _award)
        {
            // A name seen for the first time starts at 1.
            progress[_award] = progress.GetValueOrDefault(_award) + 1;
        }
    }
}
