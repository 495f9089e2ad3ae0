/*
 * Checks the skill bar, which lays out one button per configured skill and charges the buttons
 * over time. A button's sprite name is the skill type plus "_inactive" or "_active", which shows
 * whether it is charged. Clicking a charged button runs its skill, adds one to the "bonus_ready"
 * award progress and starts the reload. The skill's effect ends after its active time, and the
 * bar's AudioSource then plays a stop sound. Difficulty 1 removes freeze from the bar.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using game;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SkillBarTests
{
    readonly Level level = new Level();

    /// <summary>
    /// The name holds the skill type and its charge state.
    /// </summary>
    static string sprite(CSkillButton _button) => _button.GetComponent<Image>().sprite.name;

    /// <summary>
    /// Passing true clicks at the button's world position, and passing false only moves the mouse
    /// there, as the tip test does.
    /// </summary>
    static void click(CSkillButton _button) => Level.mouse(_button.transform.position, true);

    /// <summary>
    /// Runs until the bar is charged, then clicks the buttons at those indices, one a frame.
    /// </summary>
    List<CSkillButton> press(params int[] _indices)
    {
        // 1.3 seconds charges every button in the default config, in the same way that 0.2 + 1.1
        // seconds does in the first test.
        Level.run(1.3f);
        List<CSkillButton> _buttons = level.skillButtons();
        foreach (int i in _indices) {
            click(_buttons[i]);
        }
        return _buttons;
    }

    /// <summary>
    /// The stop sound is whatever the bar's own AudioSource is playing.
    /// </summary>
    bool stopSoundPlayed() => level.skill_bar.GetComponent<AudioSource>().isPlaying;

    [Fact]
    public void buildsChargedButtonsFromTheConfigAndAClickRunsTheSkillAndRecharges()
    {
        // With a 3 second reload, the button is still inactive 2.8 seconds after the click and
        // active again after 2.8 + 0.5 = 3.3 seconds.
        level.config.skills[1].reloadTime = 3f;
        Level.run(0.2f);
        List<CSkillButton> _buttons = level.skillButtons();
        // There are eight buttons, starting at x 600 and each 50 to the left of the one before.
        Assert.Equal(new float[] { 600, 550, 500, 450, 400, 350, 300, 250 }, _buttons.Select(_b => _b.transform.position.x));
        Assert.False(level.skill_bar.startPosition.activeSelf);
        Assert.Equal("E_SKILL_FREEZE_inactive", sprite(_buttons[1]));
        Level.run(1.1f);
        Assert.Equal("E_SKILL_FREEZE_active", sprite(_buttons[1]));

        click(_buttons[1]);
        Assert.Equal(1, level.awards.progress["bonus_ready"]);
        Level.run(2.8f);
        Assert.Equal("E_SKILL_FREEZE_inactive", sprite(_buttons[1]));
        Level.run(0.5f);
        Assert.Equal("E_SKILL_FREEZE_active", sprite(_buttons[1]));
    }

    [Fact]
    public void easyDifficultyLeavesOutFreeze()
    {
        // With freeze removed, random resource moves to button 1 but keeps config index 2, so the
        // 3 second reload set on skills[2] keeps button 1 inactive at 2.8 seconds.
        level.profile.current_profile.properties["difficulty"] = 1;
        level.config.skills[2].reloadTime = 3f;
        press(1);
        Assert.Equal(7, level.skillButtons().Count);
        Assert.DoesNotContain(E_SKILL_TYPE.E_SKILL_FREEZE, level.skill_bar.skills);
        Assert.Equal(50, level.level.resources.food + level.level.resources.wood + level.level.resources.gold);
        Level.run(2.8f);
        Assert.Equal("E_SKILL_RANDOM_RES_inactive", sprite(level.skillButtons()[1]));
    }

    [Fact]
    public void aClickWhileChargingRunsNothing()
    {
        // At 0.5 seconds the buttons are still charging, so the click adds no award progress and
        // the worker keeps speed 1.
        Level.run(0.5f);
        click(level.skillButtons()[0]);
        Assert.Empty(level.awards.progress);
        Assert.Equal(1f, level.worker.getSpeed());
    }

    [Fact]
    public void theMouseOverAButtonShowsItsTip()
    {
        Level.run(0.2f);
        Level.mouse(level.skillButtons()[3].transform.position, false);
        Assert.Equal("A magic worker helps", level.skill_bar.TipTexts[0].text);
    }

    [Fact]
    public void speedUpMakesEveryUnitFasterForItsActiveTime()
    {
        // Speed up doubles the worker from 1 to 2; between 1.8 and 2.1 seconds after the click it
        // ends, speed returns to 1 and the stop sound plays.
        press(0);
        Assert.Equal(2f, level.worker.getSpeed());
        // The hero stands in the slow zone, slowed from 2 to 1.
        Assert.Equal(2f, level.hero.getSpeed());
        Level.run(1.8f);
        Assert.False(stopSoundPlayed());
        Level.run(0.3f);
        Assert.Equal(1f, level.worker.getSpeed());
        Assert.Equal(1f, level.hero.getSpeed());
        Assert.True(stopSoundPlayed());
    }

    [Fact]
    public void freezeStopsTheClockForItsActiveTime()
    {
        press(1);
        // level_time stays the same through 1.8 seconds of freeze and moves again by 2.8 seconds.
        float _frozen = level.timing.level_time;
        Level.run(1.8f);
        Assert.Equal(_frozen, level.timing.level_time);
        Level.run(1f);
        Assert.True(level.timing.level_time > _frozen);
        Assert.True(stopSoundPlayed());
    }

    [Fact]
    public void randomResourceAddsTheBonusShownAtTheButton()
    {
        // The 50 is spread over food, wood and gold, and the "+50 " text is placed at button 2.
        List<CSkillButton> _buttons = press(2);
        CResources _res = level.level.resources;
        Assert.Equal(50, _res.food + _res.wood + _res.gold);
        Assert.StartsWith("+50 ", level.level.random_res_text.text);
        Assert.Equal(_buttons[2].transform.position, level.level.random_res_text.transform.position);
    }

    [Fact]
    public void extraWorkerJoinsTheWorkersForItsActiveTime()
    {
        press(3);
        // The extra worker is added last under the name "magick_worker"; after 2.1 seconds the
        // list holds only the original worker, and the Unity object test reads false once the
        // object is destroyed.
        CWorker _magick = level.units.workers.Last();
        Assert.Equal(2, level.units.workers.Count);
        Assert.Equal("magick_worker", _magick.name);
        Level.run(2.1f);
        Assert.Equal(new[] { level.worker }, level.units.workers);
        Assert.False(_magick);
        Assert.True(stopSoundPlayed());
    }

    [Fact]
    public void moreResourceSkillsRaiseNonZeroIncomesForTheirActiveTime()
    {
        // Pressing buttons 4 to 7 gives 4 award progress.
        press(4, 5, 6, 7);
        CResources _upgrade = level.farm.config.upgrade_price.income;
        CResources _stage = level.farm.config.arr_stage[1].income.income_res;
        Assert.Equal(new[] { 15, 9, 0, 12 }, new[] { _upgrade.food, _upgrade.wood, _upgrade.gold, _upgrade.repute });
        Assert.Equal(new[] { 10, 0, 8, 0 }, new[] { _stage.food, _stage.wood, _stage.gold, _stage.repute });
        Assert.Equal(0, level.farm.config.arr_stage[0].income.income_res.food);
        Assert.Equal(4, level.awards.progress["bonus_ready"]);
        Level.run(2.1f);
        // After the active time, upgrade food goes from 15 to 10 and repute from 12 to 2; stage
        // food goes from 10 to 5 and gold from 8 to 3. Incomes that were 0 stay 0 throughout, and
        // so does stage 0's food.
        Assert.Equal(new[] { 10, 4, 0, 2 }, new[] { _upgrade.food, _upgrade.wood, _upgrade.gold, _upgrade.repute });
        Assert.Equal(new[] { 5, 0, 3, 0 }, new[] { _stage.food, _stage.wood, _stage.gold, _stage.repute });
        Assert.True(stopSoundPlayed());
    }
}
