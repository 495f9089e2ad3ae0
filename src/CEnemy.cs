using UnityEngine;

namespace game
{
    public class CEnemy : MonoBehaviour
    {
        public E_WEATHER_TYPE weather;

        /// <summary>
        /// Clears the weather, so that CEnemyController.getFreeEnemy no longer picks this enemy.
        /// </summary>
        public void setWeather()
        {
            weather = E_WEATHER_TYPE.E_WEATHER_NONE;
        }

        public void deathEnemy()
        {
            CEnemyController.Instance.enemies.Remove(this);
            Destroy(base.gameObject);
        }
    }
}
