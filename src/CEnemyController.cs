/*
 * Holds the level's enemy list; Instance is the last copy enabled.
 */
using UnityEngine;
using System.Collections.Generic;

namespace game
{
    public class CEnemyController : MonoBehaviour
    {
        public static CEnemyController Instance { get; private set; }
        public List<CEnemy> enemies = new List<CEnemy>();

        void OnEnable()
        {
            Instance = this;
        }

        public CEnemy getFreeEnemy()
        {
            // Returns the first enemy in list order whose weather isn't none, or null when there
            // is none.
            return enemies.Find(_enemy => _enemy.weather != E_WEATHER_TYPE.E_WEATHER_NONE);
        }
    }
}
