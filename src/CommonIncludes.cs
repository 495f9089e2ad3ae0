/*
 * Finds a descendant object by name.
 */
using UnityEngine;

namespace game
{
    public static class CommonIncludes
    {
        /// <summary>
        /// The child of that name at any depth, or null.
        /// </summary>
        public static GameObject getChildGameObject(GameObject _obj, string _name)
        {
            for (int i = 0; i < _obj.transform.childCount; i++) {
                GameObject _child = _obj.transform.GetChild(i).gameObject;
                if (_child.name == _name) {
                    return _child;
                }
                // Depth first: a child's whole subtree is searched before the next sibling, so
                // with children A and B, a match deep under A wins over B itself.
                _child = getChildGameObject(_child, _name);
                if (_child != null) {
                    return _child;
                }
            }
            return null;
        }
    }
}
