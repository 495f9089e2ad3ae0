using UnityEngine;

namespace game
{
    /// <summary>
    /// A unit of the level. Its speed is its own; getSpeed applies the slow and speed-up that
    /// CUnitController has set, so the unit is back at its own speed once both end.
    /// </summary>
    public class CUnit : MonoBehaviour
    {
        public float speed = 1f;
        public bool is_slow;

        public float getSpeed()
        {
            float _speed = is_slow ? speed * CUnitController.Instance.slow_factor : speed;
            return CUnitController.Instance.is_speed_up ? _speed * CUnitController.Instance.speed_up_factor : _speed;
        }
    }
}
