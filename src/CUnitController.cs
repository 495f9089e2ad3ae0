/*
 * Owns the worker and hero lists and the flags and factors that CUnit.getSpeed applies;
 * addMagickWorker and remMagickWorker add and remove a copy of the template.
 */
using UnityEngine;
using System.Collections.Generic;

namespace game
{
    public class CUnitController : MonoBehaviour
    {
        public static CUnitController Instance { get; private set; }
        public List<CWorker> workers = new List<CWorker>();
        public List<CHero> heroes = new List<CHero>();
        public CWorker magick_worker_prefab;
        /// <summary>
        /// E.g. the hero at speed 2, slowed and sped up, reads 2 * 0.5 * 2 = 2.
        /// </summary>
        public float speed_up_factor = 2f;
        public float slow_factor = 0.5f;
        public bool is_speed_up { get; private set; }
        CWorker magick_worker;

        void OnEnable()
        {
            Instance = this;
        }

        public void speedUp(bool _on)
        {
            is_speed_up = _on;
        }

        public void slowUnit(GameObject _unit, bool _slow)
        {
            // The object must carry a CUnit, such as a CWorker or a CHero.
            _unit.GetComponent<CUnit>().is_slow = _slow;
        }

        public void addMagickWorker()
        {
            magick_worker = Instantiate(magick_worker_prefab);
            workers.Add(magick_worker);
        }

        public void remMagickWorker()
        {
            workers.Remove(magick_worker);
            Destroy(magick_worker.gameObject);
        }
    }
}
