/*
 * Keeps the level's placed objects, UI panels and resource stock, reachable through Instance.
 * Lookups match objects by GameObject name and stage index. addRandomRes adds a bonus to the stock
 * and writes it into random_res_text, which must be set before it is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace game
{
    public class CLevelController : MonoBehaviour
    {
        public static CLevelController Instance { get; private set; }
        public List<CUniversalObject> objects_list = new List<CUniversalObject>();
        public List<GameObject> ui_panels = new List<GameObject>();
        public CResources resources = new CResources();
        public int random_res_bonus = 50;
        public Text random_res_text;

        void OnEnable()
        {
            Instance = this;
        }

        public bool isUIPanelVisible()
        {
            // Checks each panel's own active flag, so a panel under a hidden parent still counts
            // as shown.
            return ui_panels.Exists(_panel => _panel.activeSelf);
        }

        /// <summary>
        /// Stage -1 counts the objects of that name at any stage.
        /// </summary>
        public int getObjectCount(string _name, int _stage)
        {
            return objects_list.FindAll(_obj => isObject(_obj, _name, _stage)).Count;
        }

        public CUniversalObject getObjectByName(string _name, int _stage)
        {
            return objects_list.Find(_obj => isObject(_obj, _name, _stage));
        }

        bool isObject(CUniversalObject _obj, string _name, int _stage)
        {
            // E.g. the farm, at stage 0, matches ("farm", 0) and ("farm", -1) but not ("farm", 1).
            return _obj.name == _name && (_stage == -1 || _obj.config.current_stage == _stage);
        }

        public int getInventoryObjectCount(string _name)
        {
            // Reads CUIinventory.Instance, so an inventory must be enabled first; a name with no
            // slot counts as 0.
            CInventoryUIObject _slot = CUIinventory.Instance.inventoryUI_list.Find(_s => _s.name == _name);
            return _slot != null ? _slot.count : 0;
        }

        /// <summary>
        /// Adds the bonus to food, wood or gold, picked at random, and shows it at the given position.
        /// </summary>
        public void addRandomRes(Vector3 _position)
        {
            string[] _names = { "food", "wood", "gold" };
            // The int Range excludes its max, so _res is 0, 1 or 2 and always indexes _names.
            int _res = Random.Range(0, _names.Length);
            if (_res == 0) {
                resources.food += random_res_bonus;
            } else if (_res == 1) {
                resources.wood += random_res_bonus;
            } else {
                resources.gold += random_res_bonus;
            }
            // With the default bonus and _res 2, the text reads "+50 gold".
            random_res_text.text = "+" + random_res_bonus + " " + _names[_res];
            random_res_text.transform.position = _position;
        }
    }
}
