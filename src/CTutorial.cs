/*
 * Runs a list of tutorial hints one at a time, indexed by current_hint_index. For each hint,
 * Update first counts up start_timer. It then calls showHint once a start condition holds: enough
 * named objects in the level or the inventory, or, with no start name, an active hint target.
 * While the hint is shown, Update waits for a finish count or for duration seconds, then calls
 * hideHint, which moves on to the next hint. One timer serves both the start delay and the display
 * time, and showHint and hideHint reset it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace game
{
    /// <summary>
    /// One tutorial step as set in the inspector: when it appears, what it points at, what text it
    /// shows and when it ends.
    /// </summary>
    [System.Serializable]
    public class TutorialHint
    {
        public string start_object_name;
        /// <summary>
        /// Minimum count of start objects, compared first with the level count at
        /// start_object_stage and then with the inventory count; either one reaching it shows the
        /// hint.
        /// </summary>
        public int start_object_count;
        /// <summary>
        /// Seconds to wait before the start condition is checked.
        /// </summary>
        public float start_timer = 1.0f;
        public int start_object_stage = -1;
        public CUniversalObject hint_object;
        /// <summary>
        /// UI target, used for placement only when hint_object is not set.
        /// </summary>
        public RectTransform hint_transform;
        public string hint_text;
        public Vector3 hint_offset = Vector3.zero;
        /// <summary>
        /// Seconds the hint stays up when no finish name is set; a negative value means the timer
        /// never hides it.
        /// </summary>
        public float duration = 1.0f;
        public string finish_object_name;
        public int finish_object_count;
        public int finish_object_stage = -1;
        public TutorialArrowType arrow_type;
        /// <summary>
        /// Optional extra object shown with the hint; hide_static_hint decides whether hideHint
        /// turns it off.
        /// </summary>
        public GameObject statick_hint;
        public bool hide_static_hint = true;
        /// <summary>
        /// When set, the static hint is only shown while this object's stage is not -1. While the
        /// hint has a hint_object, it is also turned off once this object's stage becomes -1.
        /// </summary>
        public CUniversalObject hint_static_object;
        /// <summary>
        /// Points the arrow at the first level object matching start_object_name and
        /// start_object_stage instead of at hint_object.
        /// </summary>
        public bool hint_to_start_object;
    }

    public class CTutorial : MonoBehaviour 
    {
        public GameObject hint_image;
        public List<TutorialHint> hints;

        /// <summary>
        /// Index of the hint in progress; once it reaches hints.Count, Update stops processing
        /// hints.
        /// </summary>
        int current_hint_index;

        /// <summary>
        /// True between showHint and hideHint; it decides whether Update is waiting to show the
        /// hint or to hide it.
        /// </summary>
        bool hint_visible;

        float timer;

        void Start() 
        {
        }

        void Update() 
        {
            // Returning here also stops both timers, so a hint's delay and duration only count
            // while no panel is open.
            if (CLevelController.Instance.isUIPanelVisible()) {
                return;
            }

            if (Input.GetMouseButtonDown(0) && hint_image.activeSelf) {
                if (RectTransformUtility.RectangleContainsScreenPoint(hint_image.GetComponent<RectTransform>(), Input.mousePosition, Camera.main)) {
                    // Clicking a hint with a negative duration only hides the image; the hint
                    // stays current and still ends by its finish condition. Clicking one that is
                    // still within its duration ends it and moves on.
                    if (hints[current_hint_index].duration < 0) {
                        hint_image.SetActive(false);
                    } else if (timer < hints[current_hint_index].duration) {
                        hideHint();
                    }
                }
            }

            // With hints switched off in the profile, the image is hidden every frame, but hints
            // still advance in the background.
            if (CProfileManager.Instance && !CProfileManager.Instance.current_profile.isShowHint) {
                hint_image.SetActive(false);
            }

            if (current_hint_index < hints.Count) {
                TutorialHint _hint = hints[current_hint_index];
                if (!hint_visible) {
                    if (timer < _hint.start_timer) {
                        timer += Time.deltaTime;
                    } else if (hints[current_hint_index].start_object_name != string.Empty) {
                        // The level count is checked first, then the inventory; either one
                        // reaching the count shows the hint.
                        if (_hint.start_object_count <= CLevelController.Instance.getObjectCount(_hint.start_object_name, _hint.start_object_stage)) {
                            showHint();
                        } else if (_hint.start_object_count <= CLevelController.Instance.getInventoryObjectCount(_hint.start_object_name)) {
                            showHint();
                        }
                    } else {
                        if (_hint.hint_object != null && _hint.hint_object.gameObject.activeSelf) {
                            showHint();
                        } else if (_hint.hint_transform != null && _hint.hint_transform.gameObject.activeSelf) {
                            showHint();
                        }
                    }
                } else {
                    if (hints[current_hint_index].hint_object != null) {
                        // A target whose stage is -1 ends the hint at once.
                        if (hints[current_hint_index].hint_object.config.current_stage == -1) {
                            hideHint();
                            return ;
                        }
                        if (hints[current_hint_index].hint_static_object && (hints[current_hint_index].hint_static_object.config.current_stage == -1) && hints[current_hint_index].statick_hint) {
                            hints[current_hint_index].statick_hint.SetActive(false);
                        }
                    }
                    // A finish name takes priority, so the duration then does not end the hint.
                    if (hints[current_hint_index].finish_object_name != string.Empty) {
                        if (_hint.finish_object_count <= CLevelController.Instance.getObjectCount(_hint.finish_object_name, _hint.finish_object_stage)) {
                            hideHint();
                        } else if (_hint.finish_object_count <= CLevelController.Instance.getInventoryObjectCount(_hint.finish_object_name)) {
                            hideHint();
                        }
                    } else if (_hint.duration >= 0.0f) {
                        if (timer < _hint.duration) {
                            timer += Time.deltaTime;
                        } else {
                            hideHint();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes the current hint visible, or skips it when it has no target or its target's stage
        /// is -1; in those cases hideHint moves the index on.
        /// </summary>
        void showHint() 
        {
            hint_visible = true;
            // The static hint is switched on before the skip checks, so a hint with no target and
            // hide_static_hint false leaves its static hint on while the tutorial moves on.
            if (hints[current_hint_index].statick_hint) {
                if (hints[current_hint_index].hint_static_object) {
                    if (hints[current_hint_index].hint_static_object.config.current_stage != -1) {
                        hints[current_hint_index].statick_hint.SetActive(true);
                    }
                } else {
                    hints[current_hint_index].statick_hint.SetActive(true);
                }
            }
            timer = 0.0f;
            if (hints[current_hint_index].hint_object == null && hints[current_hint_index].hint_transform == null) {
                hideHint();
                return ;
            } 
            if (hints[current_hint_index].hint_object && (hints[current_hint_index].hint_object.config.current_stage == -1)) {
                hideHint();
                return ;
            }
            if (hint_image) {
                if (CProfileManager.Instance) {
                    if (CProfileManager.Instance.current_profile.isShowHint) {
                        hint_image.SetActive(true);
                    } else {
                        hint_image.SetActive(false);
                    }
                } else {
                    hint_image.SetActive(true);
                }
                if (TextReplaceController.instance) {
                    CommonIncludes.getChildGameObject(hint_image, "text").GetComponent<Text>().text = TextReplaceController.instance.getTextByKey(hints[current_hint_index].hint_text);
                }
                switch (hints[current_hint_index].arrow_type) {
                    case TutorialArrowType.arrow_top:
                        // Layer -1 plays the first state with this name, and a time of 0 restarts
                        // the arrow animation for each new hint.
                        hint_image.GetComponent<Animator>().Play("arrow_top", -1, 0);
                        break;
                    case TutorialArrowType.arrow_bottom:
                        hint_image.GetComponent<Animator>().Play("arrow_bottom", -1, 0);
                        break;
                    case TutorialArrowType.arrow_right:
                        hint_image.GetComponent<Animator>().Play("arrow_right", -1, 0);
                        break;
                    case TutorialArrowType.arrow_left:
                        hint_image.GetComponent<Animator>().Play("arrow_left", -1, 0);
                        break;
                    case TutorialArrowType.no_arrow:
                        hint_image.GetComponent<Animator>().Play("no_arrow", -1, 0);
                        break;
                    case TutorialArrowType.arrow_bottom_right:
                        hint_image.GetComponent<Animator>().Play("arrow_bottom_right", -1, 0);
                        break;
                }
                if (hints[current_hint_index].hint_object) {
                    Vector3 _hint_pos = hints[current_hint_index].hint_object.transform.position;
                    // If no object matches, the arrow keeps pointing at hint_object.
                    if (hints[current_hint_index].hint_to_start_object) {
                        CUniversalObject _obj = CLevelController.Instance.getObjectByName(hints[current_hint_index].start_object_name, hints[current_hint_index].start_object_stage);
                        if (_obj) {
                            _hint_pos = _obj.transform.position;
                        }
                    }
                    hint_image.transform.position = _hint_pos;
                } else {
                    // UI targets keep the image's own z, so only the position in the screen plane
                    // changes.
                    Vector3 _pos = hints[current_hint_index].hint_transform.position;
                    _pos.z = hint_image.GetComponent<RectTransform>().position.z;
                    hint_image.GetComponent<RectTransform>().position = _pos;
                }
            }  
        }

        /// <summary>
        /// Ends the current hint and moves the index on; the static hint is only hidden when
        /// hide_static_hint is set.
        /// </summary>
        void hideHint() 
        {
            hint_visible = false;
            if (hints[current_hint_index].hide_static_hint && hints[current_hint_index].statick_hint) {
                hints[current_hint_index].statick_hint.SetActive(false);
            }
            timer = 0.0f;
            if (hint_image) {
                hint_image.SetActive(false);
            }
            current_hint_index ++;
        }
    }
}
