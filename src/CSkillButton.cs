using UnityEngine;
using UnityEngine.UI;

namespace game
{
    public delegate void SkillDelegate(string _name);

    /// <summary>
    /// A skill's cooldown button: while its timer is active it charges with the inactive sprite, and once
    /// charged a click on it runs the skill and charges it again for its reload time.
    /// </summary>
    public class CSkillButton : MonoBehaviour
    {
        public bool isTimerActive;
        Sprite active_sprite;
        Sprite inactive_sprite;
        SkillDelegate skill_delegate;
        string skill_name;
        float reload_time;
        float cooldown;

        public void setParametrs(Sprite _active, Sprite _inactive, SkillDelegate _delegate, string _name, float _reload_time)
        {
            active_sprite = _active;
            inactive_sprite = _inactive;
            skill_delegate = _delegate;
            skill_name = _name;
            reload_time = _reload_time;
        }

        public void setCooldown(float _time)
        {
            cooldown = _time;
        }

        void Update()
        {
            if (!isTimerActive) {
                return;
            }
            Image _image = base.gameObject.GetComponent<Image>();
            if (cooldown > 0f) {
                cooldown -= Time.deltaTime;
                _image.sprite = inactive_sprite;
                return;
            }
            _image.sprite = active_sprite;
            if (Input.GetMouseButtonDown(0) && RectTransformUtility.RectangleContainsScreenPoint(base.gameObject.GetComponent<RectTransform>(), Input.mousePosition, Camera.main)) {
                skill_delegate(skill_name);
                setCooldown(reload_time);
            }
        }
    }
}
