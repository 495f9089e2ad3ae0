/*
 * Holds the current player profile, with a hint switch that is on by default and named integer
 * properties; Instance is the last manager enabled.
 */
using UnityEngine;
using System.Collections.Generic;

namespace game
{
    public class CProfile
    {
        public bool isShowHint = true;
        /// <summary>
        /// Level stores difficulty 2 here.
        /// </summary>
        public Dictionary<string, int> properties = new Dictionary<string, int>();

        /// <summary>
        /// 0 for a property the profile doesn't hold.
        /// </summary>
        public int getProperty(string _name)
        {
            return properties.GetValueOrDefault(_name);
        }
    }

    public class CProfileManager : MonoBehaviour
    {
        public static CProfileManager Instance { get; private set; }
        public CProfile current_profile = new CProfile();

        void OnEnable()
        {
            Instance = this;
        }
    }
}
