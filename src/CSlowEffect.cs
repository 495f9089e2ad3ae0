/*
 * Slows workers and heroes standing inside the child slow_zone collider while the child
 * ground_image sprite is hidden. Update re-checks every unit each frame, and slow_units records
 * who is currently slowed, so slowUnit is called once when a unit enters and once when it leaves.
 * Showing the sprite releases everyone.
 */
using UnityEngine;
using System.Collections.Generic;

namespace game
{
    public class CSlowEffect : MonoBehaviour 
    {
        /// <summary>
        /// Units currently slowed by this effect; each entry has had slowUnit called with true for
        /// it.
        /// </summary>
        List<GameObject> slow_units;
        PolygonCollider2D zone;
        SpriteRenderer img;

        void Start() 
        {
            slow_units = new List<GameObject>();
            zone = CommonIncludes.getChildGameObject(base.gameObject, "slow_zone").GetComponent<PolygonCollider2D>();
            img = CommonIncludes.getChildGameObject(base.gameObject, "ground_image").GetComponent<SpriteRenderer>();

            // Needs at least two stages in the object's config, because it sets the second stage's
            // stage_time.
            base.gameObject.GetComponent<CUniversalObject>().config.arr_stage[1].stage_time = 100;
        }

        void Update() 
        {
            // While the sprite shows, the zone is inactive: every slowed unit is released and the
            // frame ends here.
            if (img.enabled) {
                foreach (GameObject _obj in slow_units) {
                    CUnitController.Instance.slowUnit(_obj, false);
                }
                slow_units.Clear();
                return;
            }

            foreach (CWorker _worker in CUnitController.Instance.workers) {
                Vector3 point = _worker.gameObject.transform.position;
                // The z is copied from the bounds centre so only x and y decide containment; the
                // test uses the collider's axis-aligned bounds box.
                point.z = zone.bounds.center.z;
                if (zone.bounds.Contains(point)) {
                    if (!slow_units.Contains(_worker.gameObject)) {
                        slow_units.Add(_worker.gameObject);
                        CUnitController.Instance.slowUnit(_worker.gameObject, true);
                    }
                } else if (slow_units.Contains(_worker.gameObject)) {
                    slow_units.Remove(_worker.gameObject);
                    CUnitController.Instance.slowUnit(_worker.gameObject, false);
                }
            }

            // Heroes follow the same enter and leave rules as workers.
            foreach (CHero _hero in CUnitController.Instance.heroes) {
                Vector3 point = _hero.gameObject.transform.position;
                point.z = zone.bounds.center.z;
                if (zone.bounds.Contains(point)) {
                    if (!slow_units.Contains(_hero.gameObject)) {
                        slow_units.Add(_hero.gameObject);
                        CUnitController.Instance.slowUnit(_hero.gameObject, true);
                    }
                } else if (slow_units.Contains(_hero.gameObject)) {
                    slow_units.Remove(_hero.gameObject);
                    CUnitController.Instance.slowUnit(_hero.gameObject, false);
                }
            }
        }
    }
}
