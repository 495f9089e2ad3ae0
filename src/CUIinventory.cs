using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace game
{
    public class CUIinventory : MonoBehaviour 
    {
        public static CUIinventory Instance { get; private set; }
        internal List<CInventoryUIObject> inventoryUI_list;
        public GameObject inventory_panel;

        #if !REALY_MOB
        float current_aspect;
        #endif

        void OnEnable() 
        {
            Instance = this;
            if (inventoryUI_list == null) {
                inventoryUI_list = new List<CInventoryUIObject>();
            }
        }

        void Start() 
        {
            #if !REALY_MOB
            current_aspect = Camera.main.aspect;
            updatePanelPosition();
            #endif

            for (int i = 0; i < inventory_panel.transform.childCount; i ++) {
                Transform _t = inventory_panel.transform.GetChild(i);
                CInventoryUIObject _obj = new CInventoryUIObject();
                _obj.base_image = _t.gameObject.GetComponent<Image>();
                _obj.icon_image = CommonIncludes.getChildGameObject(_t.gameObject, "icon").GetComponent<Image>();
                _obj.count_text = CommonIncludes.getChildGameObject(_t.gameObject, "text").GetComponent<Text>();
                _obj.flash = CommonIncludes.getChildGameObject(_t.gameObject, "flash").GetComponent<ParticleSystem>();
                inventoryUI_list.Add(_obj);
            }

            foreach (CInventoryUIObject _obj in inventoryUI_list) {
                if (_obj.icon_image) {
                    _obj.base_image.gameObject.SetActive(false);
                }
            }
        }

        #if !REALY_MOB
        void OnGUI()
        {
            if (current_aspect != Camera.main.aspect) {
                current_aspect = Camera.main.aspect;
                updatePanelPosition();
            }
        }
        #endif

        public void addInventoryObject(string _name, int _count) 
        {
            foreach (CInventoryUIObject _obj in inventoryUI_list) {
                if (_obj.name == _name) {
                    _obj.count += _count;
                    _obj.count_text.text = _obj.count.ToString();
                    _obj.showFlash();
                    return ;
                }
            }

            Sprite _img = Resources.Load<Sprite>(_name);
            if (_img != null) {
                foreach (CInventoryUIObject _obj in inventoryUI_list) {
                    if (_obj.name == string.Empty) {
                        _obj.name = _name;
                        _obj.count = _count;
                        _obj.icon_image.sprite = _img;
                        _obj.count_text.text = _obj.count.ToString();
                        _obj.base_image.gameObject.SetActive(true);
                        _obj.showFlash();
                        return ;
                    }
                }
            }
        }

        public void removeInventoryObject(string _name, int _count) 
        {
            foreach (CInventoryUIObject _obj in inventoryUI_list) {
                if (_obj.name == _name) {
                    _obj.count -= _count;
                    if (_obj.count <= 0) {
                        _obj.count = 0;
                        _obj.name = string.Empty;
                        _obj.base_image.gameObject.SetActive(false);
                        return ;
                    }
                    _obj.count_text.text = _obj.count.ToString();
                    return ;
                }
            }
        }

        #if !REALY_MOB
        void updatePanelPosition() 
        {
            if (current_aspect > 1.7) {
                inventory_panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(908.25f, inventory_panel.GetComponent<RectTransform>().anchoredPosition.y);
            } else if (current_aspect >= 1.59f) {
                inventory_panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(810f, inventory_panel.GetComponent<RectTransform>().anchoredPosition.y);
            } else if (current_aspect >= 1.49f) {
                inventory_panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(757f, inventory_panel.GetComponent<RectTransform>().anchoredPosition.y);
            } else if (current_aspect >= 1.3) {
                inventory_panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(669f, inventory_panel.GetComponent<RectTransform>().anchoredPosition.y);
            } else {
                inventory_panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(623.2f, inventory_panel.GetComponent<RectTransform>().anchoredPosition.y);
            }
        }
        #endif
    }
}
