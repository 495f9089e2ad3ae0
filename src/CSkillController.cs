/*
 * Builds a row of skill buttons from the level configuration and runs each skill's timed effect
 * when its button is pressed. Start fills the skill and reload lists, creates one CSkillButton per
 * skill, registers their images with the ItemsPanel base, and then charges and starts every
 * button's cooldown. A press sends a coroutine name from getFuncName back through skillPress,
 * which starts the coroutine of that name on this component. Most effects change a shared game
 * system, wait for the skill's active time, undo the change and play the stop clip through the
 * AudioSource added in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace game
{
    public class CSkillController : ItemsPanel 
    {
        /// <summary>
        /// Buttons in the same order as skills, so index i in either list refers to the same skill;
        /// the timer helpers walk this list.
        /// </summary>
        List<CSkillButton> buttons = new List<CSkillButton>();
        //calculated automatically
        public List<E_SKILL_TYPE> skills;
        /// <summary>
        /// Horizontal gap in local units between neighbouring buttons; each new button is placed
        /// this far to the left of the one before it.
        /// </summary>
        public float distance;
        /// <summary>
        /// Layout anchor: only its local position is read, and then it is deactivated so it never
        /// shows.
        /// </summary>
        public GameObject startPosition;
        public CSkillButton skillButtonPrefrab;
        /// <summary>
        /// Cooldown given to every button once at start, through setAllTimers.
        /// </summary>
        public float start_skill_charge;

        /// <summary>
        /// Indexed by the skill's enum value, not by button order, so both sprite lists need an
        /// entry for every enum value that can appear in skills.
        /// </summary>
        public List<Sprite> activeSkillSprites;
        public List<Sprite> inactiveSkillSprites;

        /// <summary>
        /// Parallel to skills by index; it is rebuilt from the level config when one exists, and
        /// otherwise the serialized values are used as they stand.
        /// </summary>
        public List<float> SkillReloadTime;
        /// <summary>
        /// Serialized only, and indexed by the enum value of the skill whose effect duration it
        /// holds.
        /// </summary>
        public List<float> SkillActiveTime;

        Vector3 buttonPosition;
        /// <summary>
        /// World position of the random-resource button, used as the origin for that skill's
        /// reward; it stays at zero when that skill is absent.
        /// </summary>
        Vector3 random_res_position;

        /// <summary>
        /// Played by playStopSound when a timed effect ends.
        /// </summary>
        public AudioClip skill_stop_clip;

        // Use this for initialization
        void Start() 
        {
            // Without a level config, the serialized skills and SkillReloadTime lists are kept
            // unchanged.
            if (CLevelConfig.Instance) {
                // With no profile manager the game counts as not easy, so the freeze skill is
                // kept.
                bool is_easy = CProfileManager.Instance ? CProfileManager.Instance.current_profile.getProperty("difficulty") == 1 : false;
                skills = new List<E_SKILL_TYPE>();
                SkillReloadTime = new List<float>();
                foreach (CLevelConfig.Skill _skill in CLevelConfig.Instance.skills) {
                    // Freeze is dropped when the profile's difficulty property is 1; skipping it
                    // in both lists keeps them aligned by index.
                    if (_skill.skill == E_SKILL_TYPE.E_SKILL_FREEZE && is_easy) {
                        continue;
                    }
                    skills.Add(_skill.skill);
                    SkillReloadTime.Add(_skill.reloadTime);
                }
            }
            // Example: a start x of 0 and a distance of 120 put three buttons at x = 0, -120 and
            // -240.
            buttonPosition = startPosition.transform.localPosition;
            startPosition.SetActive(false);
            List<Image> gr = new List<Image>();
            for (int i = 0; i < skills.Count; i++) {
                int j = (int)skills[i];
                CSkillButton skillButton = Instantiate(skillButtonPrefrab);
                // worldPositionStays is true here, so scale and local position are reset right
                // after to stop the prefab's own transform from carrying over.
                skillButton.transform.SetParent(transform, true);
                skillButton.transform.localScale = Vector3.one;
                skillButton.transform.localPosition = buttonPosition;
                buttonPosition.x -= distance;
                // The name passed here is what the button later hands to skillPress, so it must
                // match one of the coroutine methods below.
                skillButton.setParametrs(activeSkillSprites[j], inactiveSkillSprites[j], new SkillDelegate(skillPress), getFuncName(skills[i]), SkillReloadTime[i]); 
                if (getFuncName(skills[i]) == "SKILL_RANDOM_RES") {
                    // Read after the local position is set, so the world position reflects the
                    // final placement.
                    random_res_position = skillButton.transform.position;
                }
                buttons.Add(skillButton);
                gr.Add(skillButton.GetComponent<Image>());
            }
            // The group and PanelAwake come after all buttons exist so the panel sees every image.
            // The timers are set afterwards for the same reason, since they only touch buttons
            // already in the list.
            AddGroup(string.Empty, gr);
            PanelAwake();
            setAllTimers(start_skill_charge);
            startAllTimers();
            // playStopSound finds this source later with GetComponent, so it can only work after
            // Start has run.
            AudioSource _source = base.gameObject.AddComponent<AudioSource>();
            _source.loop = false;
            _source.clip = skill_stop_clip;
        }

        /// <summary>
        /// Maps a skill type to the name of the coroutine that carries out its effect; any type not
        /// listed falls back to the speed-up coroutine.
        /// </summary>
        string getFuncName(E_SKILL_TYPE _skill_type) 
        {
            switch (_skill_type) {
                case E_SKILL_TYPE.E_SKILL_FAST_SPEED:
                    return "SKILL_SPEED_UP";
                case E_SKILL_TYPE.E_SKILL_FREEZE:
                    return "SKILL_FREEZE";
                case E_SKILL_TYPE.E_SKILL_RANDOM_RES:
                    return "SKILL_RANDOM_RES";
                case E_SKILL_TYPE.E_SKILL_PLUS_WORKER:
                    return "SKILL_ADD_WORKER";
                case E_SKILL_TYPE.E_SKILL_MORE_RES_FOOD:
                    return "SKILL_MORE_RES_FOOD";
                case E_SKILL_TYPE.E_SKILL_MORE_RES_WOOD:
                    return "SKILL_MORE_RES_WOOD";
                case E_SKILL_TYPE.E_SKILL_MORE_RES_GOLD:
                    return "SKILL_MORE_RES_GOLD";
                case E_SKILL_TYPE.E_SKILL_MORE_RES_REPUTE:
                    return "SKILL_MORE_RES_REPUTE";
                default:
                    return "SKILL_SPEED_UP";
            }
        }

        /// <summary>
        /// Sets the timer flag on every button; the cooldown itself runs inside CSkillButton.
        /// </summary>
        public void startAllTimers() 
        {
            foreach (CSkillButton _button in buttons) {
                _button.isTimerActive = true;
            }
        }

        public void setAllTimers(float time) 
        {
            foreach (CSkillButton _button in buttons) {
                _button.setCooldown(time);
            }
        }

        /// <summary>
        /// Shows the tooltip for the hovered button, where i is its index in skills.
        /// </summary>
        internal override void PanelOnMouseOver(int i) 
        {
            // The enum name loses its first two characters and is lowercased to form the text key;
            // for example, E_SKILL_FREEZE becomes skill_freeze.
            string str = skills[i].ToString("g").Remove(0, 2).ToLower();
            TipTexts[0].text = TextReplaceController.instance.getTextByKey(str);
        }

        /// <summary>
        /// Unity's string overload of StartCoroutine finds the method by name on this component, so
        /// the names from getFuncName are only matched at run time.
        /// </summary>
        private void skillPress(string f_name) 
        {
            StartCoroutine(f_name);
        }

        void playStopSound()
        {
            // Uses the source added in Start, and reads the volume fresh on each call so changes
            // to the sound setting take effect.
            AudioSource _source = base.gameObject.GetComponent<AudioSource>();
            if (CSoundManager.Instance) {
                _source.volume = CSoundManager.Instance.sound_volume;
            } else {
                _source.volume = 1f;
            }
            _source.Play();
        }

        IEnumerator SKILL_SPEED_UP() 
        {
            // Every skill reports the same award progress key when it starts.
            CInGameAwards.Instance.addProgress("bonus_ready");
            CUnitController.Instance.speedUp(true);
            // SkillActiveTime is indexed by the skill's enum value, not by button order.
            yield return new WaitForSeconds(SkillActiveTime[(int)E_SKILL_TYPE.E_SKILL_FAST_SPEED]);
            // The undo runs after the wait, and the stop sound follows it.
            CUnitController.Instance.speedUp(false);
            playStopSound();
        }

        IEnumerator SKILL_FREEZE() 
        {
            CInGameAwards.Instance.addProgress("bonus_ready");
            // setFreezePause is itself a coroutine, so it is started on this component both to
            // freeze and to release.
            StartCoroutine(CLevelTiming.Instance.setFreezePause(true));
            yield return new WaitForSeconds(SkillActiveTime[(int)E_SKILL_TYPE.E_SKILL_FREEZE]);
            StartCoroutine(CLevelTiming.Instance.setFreezePause(false));
            playStopSound();
        }

        IEnumerator SKILL_RANDOM_RES() 
        {
            CInGameAwards.Instance.addProgress("bonus_ready");
            // A one-shot effect: no active time is read, and the coroutine ends on the next frame.
            CLevelController.Instance.addRandomRes(random_res_position);
            yield return null;
        }

        IEnumerator SKILL_ADD_WORKER() 
        {
            CInGameAwards.Instance.addProgress("bonus_ready");
            CUnitController.Instance.addMagickWorker();
            yield return new WaitForSeconds(SkillActiveTime[(int)E_SKILL_TYPE.E_SKILL_PLUS_WORKER]);
            // Here the stop sound plays before the extra worker is removed.
            playStopSound();
            CUnitController.Instance.remMagickWorker();
        }

        IEnumerator SKILL_MORE_RES_FOOD() 
        {
            CInGameAwards.Instance.addProgress("bonus_ready");
            // Collects every income record that got the bonus, so only those are reduced again
            // after the wait.
            List<CResources> _raised = new List<CResources>();
            foreach (CUniversalObject _obj in CLevelController.Instance.objects_list) {
                // Only incomes that already yield food get the bonus. For example, food 3 becomes
                // 8 for the active time and then returns to 3, while 0 stays 0.
                if (_obj.config.upgrade_price.income.food != 0) {
                    _obj.config.upgrade_price.income.food += 5;
                    _raised.Add(_obj.config.upgrade_price.income);
                }
                // The object's stage incomes are handled the same way as its upgrade income.
                foreach (CStage _stage in _obj.config.arr_stage) {
                    if (_stage.income.income_res.food != 0) {
                        _stage.income.income_res.food += 5;
                        _raised.Add(_stage.income.income_res);
                    }
                }
            }
            yield return new WaitForSeconds(SkillActiveTime[(int)E_SKILL_TYPE.E_SKILL_MORE_RES_FOOD]);
            playStopSound();
            // Undoes the +5 on the incomes that were raised, also one that went from -5 to 0.
            foreach (CUniversalObject _obj in CLevelController.Instance.objects_list) {
                if (_raised.Contains(_obj.config.upgrade_price.income)) {
                    _obj.config.upgrade_price.income.food -= 5;
                }
                foreach (CStage _stage in _obj.config.arr_stage) {
                    if (_raised.Contains(_stage.income.income_res)) {
                        _stage.income.income_res.food -= 5;
                    }
                }
            }
        }

        IEnumerator SKILL_MORE_RES_WOOD() 
        {
            CInGameAwards.Instance.addProgress("bonus_ready");
            // Same pattern as the food skill, applied to wood.
            List<CResources> _raised = new List<CResources>();
            foreach (CUniversalObject _obj in CLevelController.Instance.objects_list) {
                if (_obj.config.upgrade_price.income.wood != 0) {
                    _obj.config.upgrade_price.income.wood += 5;
                    _raised.Add(_obj.config.upgrade_price.income);
                }
                foreach (CStage _stage in _obj.config.arr_stage) {
                    if (_stage.income.income_res.wood != 0) {
                        _stage.income.income_res.wood += 5;
                        _raised.Add(_stage.income.income_res);
                    }
                }
            }
            yield return new WaitForSeconds(SkillActiveTime[(int)E_SKILL_TYPE.E_SKILL_MORE_RES_WOOD]);
            playStopSound();
            foreach (CUniversalObject _obj in CLevelController.Instance.objects_list) {
                if (_raised.Contains(_obj.config.upgrade_price.income)) {
                    _obj.config.upgrade_price.income.wood -= 5;
                }
                foreach (CStage _stage in _obj.config.arr_stage) {
                    if (_raised.Contains(_stage.income.income_res)) {
                        _stage.income.income_res.wood -= 5;
                    }
                }
            }
        }

        IEnumerator SKILL_MORE_RES_GOLD() 
        {
            CInGameAwards.Instance.addProgress("bonus_ready");
            // Same pattern as the food skill, applied to gold.
            List<CResources> _raised = new List<CResources>();
            foreach (CUniversalObject _obj in CLevelController.Instance.objects_list) {
                if (_obj.config.upgrade_price.income.gold != 0) {
                    _obj.config.upgrade_price.income.gold += 5;
                    _raised.Add(_obj.config.upgrade_price.income);
                }
                foreach (CStage _stage in _obj.config.arr_stage) {
                    if (_stage.income.income_res.gold != 0) {
                        _stage.income.income_res.gold += 5;
                        _raised.Add(_stage.income.income_res);
                    }
                }
            }
            yield return new WaitForSeconds(SkillActiveTime[(int)E_SKILL_TYPE.E_SKILL_MORE_RES_GOLD]);
            playStopSound();
            foreach (CUniversalObject _obj in CLevelController.Instance.objects_list) {
                if (_raised.Contains(_obj.config.upgrade_price.income)) {
                    _obj.config.upgrade_price.income.gold -= 5;
                }
                foreach (CStage _stage in _obj.config.arr_stage) {
                    if (_raised.Contains(_stage.income.income_res)) {
                        _stage.income.income_res.gold -= 5;
                    }
                }
            }
        }

        IEnumerator SKILL_MORE_RES_REPUTE() 
        {
            CInGameAwards.Instance.addProgress("bonus_ready");
            // Same pattern as the food skill, but the bonus is 10 instead of 5.
            List<CResources> _raised = new List<CResources>();
            foreach (CUniversalObject _obj in CLevelController.Instance.objects_list) {
                if (_obj.config.upgrade_price.income.repute != 0) {
                    // Example: repute 2 becomes 12 during the active time and goes back to 2 after
                    // it.
                    _obj.config.upgrade_price.income.repute += 10;
                    _raised.Add(_obj.config.upgrade_price.income);
                }
                foreach (CStage _stage in _obj.config.arr_stage) {
                    if (_stage.income.income_res.repute != 0) {
                        _stage.income.income_res.repute += 10;
                        _raised.Add(_stage.income.income_res);
                    }
                }
            }
            yield return new WaitForSeconds(SkillActiveTime[(int)E_SKILL_TYPE.E_SKILL_MORE_RES_REPUTE]);
            playStopSound();
            foreach (CUniversalObject _obj in CLevelController.Instance.objects_list) {
                if (_raised.Contains(_obj.config.upgrade_price.income)) {
                    _obj.config.upgrade_price.income.repute -= 10;
                }
                foreach (CStage _stage in _obj.config.arr_stage) {
                    if (_raised.Contains(_stage.income.income_res)) {
                        _stage.income.income_res.repute -= 10;
                    }
                }
            }
        }
    }
}
