/*
 * Runs the example level through a fixed script of frames and prints the results. Helper functions
 * read state back. state() gives worker speed, worker count, stock, the farm's incomes and the
 * bonus_ready count; hint, slots and enemies show the tutorial image, the inventory slots and the
 * enemies left. The script first lets the scripts start, then hovers over and clicks each skill
 * button in turn, then moves units through the slow zone, and last fills and empties the
 * inventory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using game;

// The start: builds the example level, runs its frames with the clicks a player would make, and prints
// what each script did.
Level level = new Level();

void print(string _text)
{
    // Each line starts with level_time in four columns with one decimal, e.g. "[clock  1.1]".
    Console.WriteLine($"[clock {level.timing.level_time,4:0.0}] {_text}");
}

string state()
{
    CResources _upgrade = level.farm.config.upgrade_price.income;
    // Stage index 1 is the farm's work stage.
    CResources _stage = level.farm.config.arr_stage[1].income.income_res;
    CResources _res = level.level.resources;
    return $"worker speed {level.worker.getSpeed()}, workers {level.units.workers.Count}, resources {_res.food}/{_res.wood}/{_res.gold}, "
        + $"farm upgrade income food {_upgrade.food} wood {_upgrade.wood} gold {_upgrade.gold} repute {_upgrade.repute}, "
        + $"work stage food {_stage.food} gold {_stage.gold}, bonus_ready {level.awards.progress.GetValueOrDefault("bonus_ready")}";
}

string child<T>(GameObject _obj, string _name, Func<T, string> _value)
{
    // The child is searched at any depth; a missing one gives null, and this then throws a
    // NullReferenceException.
    return _value(CommonIncludes.getChildGameObject(_obj, _name).GetComponent<T>());
}

void hint()
{
    GameObject _image = level.tutorial.hint_image;
    print(_image.activeSelf
        ? $"tutorial: hint \"{child<Text>(_image, "text", _t => _t.text)}\", {_image.GetComponent<Animator>().state}, at {_image.transform.position}"
        : "tutorial: no hint shown");
}

void slots()
{
    Transform _panel = level.inventory.inventory_panel.transform;
    // An inactive slot prints as free.
    print("inventory: " + string.Join(", ", Enumerable.Range(0, _panel.childCount).Select(i => _panel.GetChild(i).gameObject).Select(_slot => _slot.activeSelf
        ? child<Image>(_slot, "icon", _i => _i.sprite.name) + " x" + child<Text>(_slot, "text", _t => _t.text) + (child<ParticleSystem>(_slot, "flash", _f => _f.isPlaying ? " (flash)" : ""))
        : "free")) + $"; panel x {_panel.GetComponent<RectTransform>().anchoredPosition.x}");
}

void enemies()
{
    print("tower: enemies alive " + string.Join(", ", level.enemy_controller.enemies.Select(_enemy => _enemy.name + " (" + _enemy.weather + ")")));
}

// Two frames: the first calls Start on every woken script before any Update.
Level.run(2 * Level.frame_time);
var buttons = level.skillButtons();
print($"skill bar: {buttons.Count} buttons at x {string.Join(", ", buttons.Select(_b => _b.transform.position.x))}, first shows {buttons[0].GetComponent<Image>().sprite.name}");
enemies();
// 1.1 s more, 11 frames.
Level.run(Level.frame_time + 1f);
print($"skill bar: charged, first shows {buttons[0].GetComponent<Image>().sprite.name}");
hint();
print(state());

foreach (CSkillButton _button in buttons) {
    Level.mouse(_button.transform.position, false);
    print($"mouse over {_button.GetComponent<Image>().sprite.name}: tip \"{level.skill_bar.TipTexts[0].text}\"");
    // The mouse stays on the button's center, and this frame is a click.
    Level.mouse(_button.transform.position, true);
    print("clicked: " + state());
    if (_button == buttons[2]) {
        // random_res_text holds whatever CLevelController.addRandomRes last wrote, e.g. "+50
        // wood", at the position it was given.
        print($"random resource shown: \"{level.level.random_res_text.text}\" at {level.level.random_res_text.transform.position}");
    }
    // 21 frames.
    Level.run(2.1f);
    print($"ended (stop sound {(level.skill_bar.GetComponent<AudioSource>().isPlaying ? "played" : "not played")}): " + state());
}
// CSkillButton runs its skill only once its cooldown is at or below zero, so a click before that
// changes nothing.
Level.mouse(buttons[7].transform.position, true);
print($"click while charging: {buttons[7].GetComponent<Image>().sprite.name}, {state()}");
enemies();

// Moves the mouse away from the skill bar at x 600 for the frames that follow.
Input.mousePosition = Vector3.zero;
// The origin lies inside the zone's -2 to 2 square; (5, 0) below lies outside it.
level.worker.transform.position = Vector3.zero;
Level.run(Level.frame_time);
print($"slow zone: worker walks in, speed {level.worker.getSpeed()}; hero inside, speed {level.hero.getSpeed()}");
level.worker.transform.position = new Vector3(5f, 0f);
Level.run(Level.frame_time);
print($"slow zone: worker walks out, speed {level.worker.getSpeed()}; hero speed {level.hero.getSpeed()}");
CommonIncludes.getChildGameObject(level.slow_zone, "ground_image").GetComponent<SpriteRenderer>().enabled = true;
Level.run(Level.frame_time);
print($"slow zone: ground image shown, hero speed {level.hero.getSpeed()}");

// Four adds of three names: apple twice, 3 apples in all, which the removal below takes away.
level.inventory.addInventoryObject("apple", 2);
level.inventory.addInventoryObject("coin", 1);
level.inventory.addInventoryObject("apple", 1);
level.inventory.addInventoryObject("stone", 1);
slots();
Level.run(Level.frame_time);
hint();
Level.run(1.2f);
hint();
Level.run(2f);
hint();
level.inventory.removeInventoryObject("apple", 3);
level.main_camera.aspect = 4f / 3f;
Level.run(Level.frame_time);
slots();
