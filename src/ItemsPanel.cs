using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace game
{
    /// <summary>
    /// A panel of images in named groups: once awake, each frame it calls PanelOnMouseOver with the index
    /// of the image under the mouse.
    /// </summary>
    public class ItemsPanel : MonoBehaviour
    {
        public List<Text> TipTexts;
        Dictionary<string, List<Image>> groups = new Dictionary<string, List<Image>>();
        bool is_awake;

        public void AddGroup(string _name, List<Image> _images)
        {
            groups[_name] = _images;
        }

        public void PanelAwake()
        {
            is_awake = true;
        }

        internal virtual void PanelOnMouseOver(int i)
        {
        }

        void Update()
        {
            if (!is_awake) {
                return;
            }
            foreach (List<Image> _images in groups.Values) {
                for (int i = 0; i < _images.Count; i++) {
                    if (RectTransformUtility.RectangleContainsScreenPoint(_images[i].GetComponent<RectTransform>(), Input.mousePosition, Camera.main)) {
                        PanelOnMouseOver(i);
                    }
                }
            }
        }
    }
}
