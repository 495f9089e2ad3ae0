/*
 * A placed level object: its stage config and a work flag.
 */
using UnityEngine;

namespace game
{
    public class CUniversalObject : MonoBehaviour
    {
        public CObjectConfig config = new CObjectConfig();
        public bool is_object_work;
    }
}
