/*
 * Fires at enemies while its object is working in the stage named work_stage. blast polls every
 * wait_timer seconds and takes a free enemy from CEnemyController. When that enemy's weather
 * matches the current stage's weather, it plays the hit sound, calls setWeather on the enemy and
 * starts bulletFly. bulletFly moves the child bullet from its start position to where the enemy
 * stood at launch over bullet_timer seconds, then kills the enemy and hides the bullet.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace game
{
    public class CTower : MonoBehaviour 
    {
        GameObject bullet;
        /// <summary>
        /// Extra pause after a shot, added on top of the regular wait_timer.
        /// </summary>
        public float cd_timer = 1.5f;
        public float bullet_timer = 7.0f;
        /// <summary>
        /// World position of the bullet at Start; every flight begins here.
        /// </summary>
        Vector3 bullet_start_pos;
        public float wait_timer = 0.5f;
        AudioSource audio;

        void Start() 
        {
            bullet = CommonIncludes.getChildGameObject(base.gameObject, "bullet");
            bullet_start_pos = bullet.transform.position;
            // The volume follows the sound manager only at Start; without one, the source keeps
            // its default volume.
            audio = base.gameObject.AddComponent<AudioSource>();
            audio.loop = false;
            audio.clip = Resources.Load("Fireball_Hit") as AudioClip;
            if (CSoundManager.Instance) {
                audio.volume = CSoundManager.Instance.sound_volume;
            }
            StartCoroutine(blast());
        }
	    
        void Update() 
        {
        }

        IEnumerator blast() 
        {
            CObjectConfig conf = base.gameObject.GetComponent<CUniversalObject>().config;
            while (true) {
                if (base.gameObject.GetComponent<CUniversalObject>().is_object_work) {
                    if (conf.getCurrentStage().stage_name == "work_stage") {
                        CEnemy enemy = CEnemyController.Instance.getFreeEnemy();
                        // A null or mismatched enemy skips the shot, and the loop polls again
                        // after wait_timer.
                        if (enemy && (enemy.weather == conf.getCurrentStage().weather)) {
                            audio.Play();
                            enemy.setWeather();
                            StartCoroutine(bulletFly(enemy));
                            yield return new WaitForSeconds(cd_timer);
                        }
                    }
                }
                yield return new WaitForSeconds(wait_timer);
            }
        }

        IEnumerator bulletFly(CEnemy enemy) 
        {
            float elapsed_time = 0f;
            // The target position is captured once, so the bullet flies to where the enemy was at
            // launch; its z is matched to the bullet's.
            Vector3 enemy_pos = enemy.gameObject.transform.position;
            enemy_pos.z = bullet_start_pos.z;

            bullet.GetComponent<SpriteRenderer>().enabled = true;
            while (elapsed_time < bullet_timer) {
                elapsed_time += Time.deltaTime;
                // Example: with a bullet_timer of 7 and 3.5 seconds elapsed, the bullet is
                // halfway. The last step can push the fraction past 1, which Lerp clamps to the
                // target.
                bullet.transform.position = Vector3.Lerp(bullet_start_pos, enemy_pos, elapsed_time / bullet_timer);
                yield return new WaitForEndOfFrame();
            }
            enemy.deathEnemy();
            bullet.GetComponent<SpriteRenderer>().enabled = false;
        }
    }
}
