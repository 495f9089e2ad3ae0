/*
 * Builds one level entirely in code and keeps references to its parts for the program to read and
 * drive. The constructor starts a fresh scene and puts the controller scripts on one active level
 * object. It then adds units, a farm, a slow zone, a tower with enemies, the skill bar, the
 * inventory and tutorial hints, each step using only parts made before it. The helpers create, ui
 * and unit place objects by local position under an optional parent; run and mouse are the only
 * way time passes for the scripts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using game;

/// <summary>
/// The host's part: one small level built in code, holding what its scene would, and the frames that
/// run it.
/// </summary>
public class Level
{
    /// <summary>
    /// Every frame run from here lasts 0.1 s.
    /// </summary>
    public const float frame_time = 0.1f;
    public CLevelController level;
    public CUnitController units;
    public CLevelTiming timing;
    public CLevelConfig config;
    public CProfileManager profile;
    public CInGameAwards awards;
    public CEnemyController enemy_controller;
    public CSkillController skill_bar;
    public CWorker worker;
    public CHero hero;
    public GameObject slow_zone;
    public CUniversalObject farm;
    public CUniversalObject tower;
    public CTutorial tutorial;
    public GameObject shop_panel;
    public CUIinventory inventory;
    public Camera main_camera;

    public Level()
    {
        // Must come first: it empties the engine's object and coroutine lists, so an earlier level
        // gets no more frames.
        Engine.NewScene();
        main_camera = new GameObject("camera").AddComponent<Camera>();
        GameObject _prefabs = new GameObject("prefabs");
        // Scripts under this inactive holder are not woken and get no frames; Instantiate copies a
        // template to the root, where the copy is active.
        _prefabs.SetActive(false);

        GameObject _level = new GameObject("level");
        // Scripts added to this active object wake at once, so each OnEnable sets its Instance
        // before the next line runs.
        level = _level.AddComponent<CLevelController>();
        level.random_res_text = create("random_res_text", null, Vector3.zero, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        shop_panel = ui("shop_panel", null, new Vector3(300f, 300f), 200f, 200f);
        shop_panel.SetActive(false);
        level.ui_panels.Add(shop_panel);
        units = _level.AddComponent<CUnitController>();
        timing = _level.AddComponent<CLevelTiming>();
        config = _level.AddComponent<CLevelConfig>();
        profile = _level.AddComponent<CProfileManager>();
        profile.current_profile.properties["difficulty"] = 2;
        _level.AddComponent<CSoundManager>().sound_volume = 0.8f;
        awards = _level.AddComponent<CInGameAwards>();
        enemy_controller = _level.AddComponent<CEnemyController>();
        _level.AddComponent<TextReplaceController>().texts = new Dictionary<string, string> {
            { "skill_fast_speed", "Every unit runs faster" },
            { "skill_freeze", "The clock stands" },
            { "skill_random_res", "A random resource bonus" },
            { "skill_plus_worker", "A magic worker helps" },
            { "skill_more_res_food", "More food" },
            { "skill_more_res_wood", "More wood" },
            { "skill_more_res_gold", "More gold" },
            { "skill_more_res_repute", "More repute" },
            { "hint_farm", "This farm gives food" },
            { "hint_inventory", "Your items are kept here" },
        };

        // The magic worker template, speed 1.5, lies in the inactive holder and stays out of
        // workers, which starts with one entry.
        units.magick_worker_prefab = unit<CWorker>("magick_worker", _prefabs, new Vector3(-3f, 0f), 1.5f);
        // These are the units' own speeds, worker 1 and hero 2; getSpeed scales them, e.g. the
        // hero slowed reads 2 * 0.5 = 1.
        worker = unit<CWorker>("worker", null, new Vector3(-10f, 0f), 1f);
        hero = unit<CHero>("hero", null, new Vector3(1f, 1f), 2f);
        units.workers.Add(worker);
        units.heroes.Add(hero);

        // The farm stays at stage 0, the build stage; its GameObject name, farm, is what
        // getObjectCount matches and what the first tutorial hint names.
        farm = create("farm", null, new Vector3(-5f, 10f)).AddComponent<CUniversalObject>();
        farm.config.upgrade_price.income.food = 10;
        farm.config.upgrade_price.income.wood = 4;
        farm.config.upgrade_price.income.repute = 2;
        farm.config.arr_stage.Add(new CStage { stage_name = "build_stage" });
        farm.config.arr_stage.Add(new CStage { stage_name = "work_stage" });
        // Stage index 1 yields food 5 and gold 3.
        farm.config.arr_stage[1].income.income_res.food = 5;
        farm.config.arr_stage[1].income.income_res.gold = 3;

        slow_zone = new GameObject("slow_zone_object");
        CUniversalObject _zone_object = slow_zone.AddComponent<CUniversalObject>();
        _zone_object.config.arr_stage.Add(new CStage { stage_name = "build_stage" });
        _zone_object.config.arr_stage.Add(new CStage { stage_name = "work_stage" });
        // A 4 by 4 square around the origin: its bounds span -2 to 2 on x and y, so the hero at
        // (1, 1) starts inside and the worker at (-10, 0) outside.
        create("slow_zone", slow_zone, Vector3.zero, typeof(PolygonCollider2D)).GetComponent<PolygonCollider2D>().points = new[] { new Vector2(-2f, -2f), new Vector2(2f, -2f), new Vector2(2f, 2f), new Vector2(-2f, 2f) };
        create("ground_image", slow_zone, Vector3.zero, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().enabled = false;
        slow_zone.AddComponent<CSlowEffect>();

        GameObject _tower = create("tower", null, new Vector3(20f, 0f));
        tower = _tower.AddComponent<CUniversalObject>();
        tower.is_object_work = true;
        tower.config.arr_stage.Add(new CStage { stage_name = "work_stage", weather = E_WEATHER_TYPE.E_WEATHER_RAIN });
        create("bullet", _tower, Vector3.zero, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().enabled = false;
        _tower.AddComponent<CTower>().bullet_timer = 1f;
        // getFreeEnemy returns the first listed enemy whose weather isn't none, so rain_enemy_1
        // comes first and snow_enemy last.
        enemy("rain_enemy_1", new Vector3(25f, 5f), E_WEATHER_TYPE.E_WEATHER_RAIN);
        enemy("rain_enemy_2", new Vector3(28f, 5f), E_WEATHER_TYPE.E_WEATHER_RAIN);
        enemy("snow_enemy", new Vector3(30f, 5f), E_WEATHER_TYPE.E_WEATHER_SNOW);
        level.objects_list.AddRange(new[] { farm, _zone_object, tower });

        // Order matters: the skill bar fills config.skills, and the tutorial points at the panel
        // that buildInventory returns.
        buildSkillBar(_prefabs);
        GameObject _panel = buildInventory();
        buildTutorial(_panel.GetComponent<RectTransform>());
    }

    void buildSkillBar(GameObject _prefabs)
    {
        GameObject _bar = ui("skill_bar", null, new Vector3(600f, 40f), 400f, 50f);
        // The bar is active, so this script wakes before its fields are set below; they are in
        // place before the first frame calls Start.
        skill_bar = _bar.AddComponent<CSkillController>();
        skill_bar.startPosition = ui("start_position", _bar, Vector3.zero, 0f, 0f);
        GameObject _button = ui("skill_button", _prefabs, Vector3.zero, 40f, 40f);
        _button.AddComponent<Image>();
        skill_bar.skillButtonPrefrab = _button.AddComponent<CSkillButton>();
        skill_bar.distance = 50f;
        skill_bar.start_skill_charge = 1f;
        skill_bar.TipTexts = new List<Text> { ui("tip_text", null, new Vector3(600f, 100f), 200f, 20f).AddComponent<Text>() };
        skill_bar.skill_stop_clip = new AudioClip { name = "skill_stop" };
        skill_bar.activeSkillSprites = new List<Sprite>();
        skill_bar.inactiveSkillSprites = new List<Sprite>();
        // One active sprite, one inactive sprite and one 5 s reload entry per E_SKILL_TYPE, in
        // value order, so index i of each list is the same skill; names read e.g.
        // E_SKILL_FREEZE_active.
        foreach (E_SKILL_TYPE _skill in Enum.GetValues<E_SKILL_TYPE>()) {
            skill_bar.activeSkillSprites.Add(new Sprite { name = _skill + "_active" });
            skill_bar.inactiveSkillSprites.Add(new Sprite { name = _skill + "_inactive" });
            config.skills.Add(new CLevelConfig.Skill { skill = _skill, reloadTime = 5f });
        }
        // Same enum order: only the third entry, E_SKILL_RANDOM_RES, is 0.
        skill_bar.SkillActiveTime = new List<float> { 2f, 2f, 0f, 2f, 2f, 2f, 2f, 2f };
    }

    GameObject buildInventory()
    {
        GameObject _panel = ui("inventory_panel", null, new Vector3(40f, 300f), 60f, 200f);
        // Three 50 by 50 slots at local y 0, 50 and 100, each with a base Image and children named
        // icon, text and flash.
        for (int i = 0; i < 3; i++) {
            GameObject _slot = ui("slot", _panel, new Vector3(0f, 50f * i), 50f, 50f);
            _slot.AddComponent<Image>();
            ui("icon", _slot, Vector3.zero, 40f, 40f).AddComponent<Image>();
            ui("text", _slot, new Vector3(10f, -10f), 20f, 20f).AddComponent<Text>();
            create("flash", _slot, Vector3.zero, typeof(ParticleSystem));
        }
        inventory = new GameObject("inventory").AddComponent<CUIinventory>();
        inventory.inventory_panel = _panel;
        return _panel;
    }

    void buildTutorial(RectTransform _inventory_panel)
    {
        GameObject _hint_image = ui("hint_image", null, Vector3.zero, 100f, 50f);
        _hint_image.AddComponent<Animator>();
        ui("text", _hint_image, Vector3.zero, 100f, 50f).AddComponent<Text>();
        _hint_image.SetActive(false);
        tutorial = new GameObject("tutorial").AddComponent<CTutorial>();
        tutorial.hint_image = _hint_image;
        // The first hint targets the farm with a bottom arrow; the second targets the inventory
        // panel with a right arrow, empty object names and a 2 s duration.
        tutorial.hints = new List<TutorialHint> {
            new TutorialHint { start_object_name = "farm", start_object_count = 1, hint_object = farm, hint_text = "hint_farm", arrow_type = TutorialArrowType.arrow_bottom, finish_object_name = "apple", finish_object_count = 1 },
            new TutorialHint { start_object_name = string.Empty, hint_transform = _inventory_panel, hint_text = "hint_inventory", arrow_type = TutorialArrowType.arrow_right, finish_object_name = string.Empty, duration = 2f },
        };
    }

    /// <summary>
    /// With worldPositionStays false, the position set next is local: it is relative to the parent,
    /// or to the world when the parent is null. Callers add scripts only after this returns, so
    /// those scripts wake with parent and position already set.
    /// </summary>
    static GameObject create(string _name, GameObject _parent, Vector3 _position, params Type[] _components)
    {
        GameObject _obj = new GameObject(_name, _components);
        _obj.transform.SetParent(_parent?.transform, false);
        _obj.transform.localPosition = _position;
        return _obj;
    }

    /// <summary>
    /// sizeDelta is the box used for mouse hit tests: a 40 by 40 button at x 600 contains mouse x
    /// from 580 to 620.
    /// </summary>
    static GameObject ui(string _name, GameObject _parent, Vector3 _position, float _width, float _height)
    {
        GameObject _obj = create(_name, _parent, _position, typeof(RectTransform));
        _obj.GetComponent<RectTransform>().sizeDelta = new Vector2(_width, _height);
        return _obj;
    }

    static T unit<T>(string _name, GameObject _parent, Vector3 _position, float _speed) where T : CUnit
    {
        T _unit = create(_name, _parent, _position).AddComponent<T>();
        _unit.speed = _speed;
        return _unit;
    }

    /// <summary>
    /// Needs enemy_controller, so the constructor makes it before any enemy.
    /// </summary>
    void enemy(string _name, Vector3 _position, E_WEATHER_TYPE _weather)
    {
        CEnemy _enemy = create(_name, null, _position).AddComponent<CEnemy>();
        _enemy.weather = _weather;
        enemy_controller.enemies.Add(_enemy);
    }

    /// <summary>
    /// Direct children of the bar that carry a CSkillButton, in child order; start_position has
    /// none and is skipped.
    /// </summary>
    public List<CSkillButton> skillButtons()
    {
        return Enumerable.Range(0, skill_bar.transform.childCount).Select(i => skill_bar.transform.GetChild(i).GetComponent<CSkillButton>()).Where(_button => _button != null).ToList();
    }

    /// <summary>
    /// Runs round(seconds / 0.1) frames, e.g. 21 for 2.1 s and none for 0.04 s.
    /// </summary>
    public static void run(float _seconds)
    {
        for (int i = 0; i < Math.Round(_seconds / frame_time); i++) {
            Engine.RunFrame(frame_time);
        }
    }

    /// <summary>
    /// Moves the mouse there and runs one frame; a click makes it the frame of a left click.
    /// </summary>
    public static void mouse(Vector3 _position, bool _click)
    {
        // The position stays set for later frames.
        Input.mousePosition = _position;
        Engine.RunFrame(frame_time, _click);
    }
}
