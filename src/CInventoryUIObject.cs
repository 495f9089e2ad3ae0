using UnityEngine;
using UnityEngine.UI;

namespace game
{
    /// <summary>
    /// One slot of the inventory panel; its name is string.Empty while it is free.
    /// </summary>
    public class CInventoryUIObject
    {
        public Image base_image;
        public Image icon_image;
        public Text count_text;
        public ParticleSystem flash;
        public string name = string.Empty;
        public int count;

        public void showFlash()
        {
            flash.Play();
        }
    }
}
