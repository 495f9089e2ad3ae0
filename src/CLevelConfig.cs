/*
 * Holds the reload time of each skill that the level sets up, reachable through Instance.
 */
using UnityEngine;
using System.Collections.Generic;

namespace game
{
    /// <summary>
    /// Value order matters: Level builds its sprite lists and SkillActiveTime by position in this
    /// enum, one entry for each of the eight values.
    /// </summary>
    public enum E_SKILL_TYPE
    {
        E_SKILL_FAST_SPEED,
        E_SKILL_FREEZE,
        E_SKILL_RANDOM_RES,
        E_SKILL_PLUS_WORKER,
        E_SKILL_MORE_RES_FOOD,
        E_SKILL_MORE_RES_WOOD,
        E_SKILL_MORE_RES_GOLD,
        E_SKILL_MORE_RES_REPUTE
    }

    public class CLevelConfig : MonoBehaviour
    {
        [System.Serializable]
        public class Skill
        {
            public E_SKILL_TYPE skill;
            public float reloadTime;
        }

        public static CLevelConfig Instance { get; private set; }
        public List<Skill> skills = new List<Skill>();

        void OnEnable()
        {
            Instance = this;
        }
    }
}
