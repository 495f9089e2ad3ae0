/*
 * Checks the tutorial, which shows its hints one at a time in a single hint image. That image has
 * a text child, an Animator state for the arrow, and a position set by each hint. A hint ends when
 * its finish condition is met, when its object is gone or when it is clicked, and the next hint
 * shows about 1.2 seconds later. When the profile turns hints off, the image stays hidden but the
 * steps still advance. An open shop panel stops the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using game;

public class TutorialTests
{
    readonly Level level = new Level();

    GameObject image => level.tutorial.hint_image;

    string text => CommonIncludes.getChildGameObject(image, "text").GetComponent<Text>().text;

    [Fact]
    public void stepsAreShownOneAtATimeAndEndedByTheirOwnCondition()
    {
        // The first hint is still hidden at 0.9 seconds and is shown by 1.2 seconds.
        Level.run(0.9f);
        Assert.False(image.activeSelf);
        Level.run(0.3f);
        Assert.True(image.activeSelf);
        Assert.Equal("This farm gives food", text);
        Assert.Equal("arrow_bottom", image.GetComponent<Animator>().state);
        Assert.Equal(new Vector3(-5f, 10f), image.transform.position);

        // Three more seconds do not end the first hint; it ends within 0.1 seconds of an apple
        // entering the inventory.
        Level.run(3f);
        Assert.True(image.activeSelf);
        level.inventory.addInventoryObject("apple", 1);
        Level.run(0.1f);
        Assert.False(image.activeSelf);

        Level.run(1.2f);
        Assert.Equal("Your items are kept here", text);
        Assert.Equal("arrow_right", image.GetComponent<Animator>().state);
        Assert.Equal(new Vector3(40f, 300f), image.transform.position);
        // The second hint shows for more than 1.8 seconds and has ended by 2.1 seconds.
        Level.run(1.8f);
        Assert.True(image.activeSelf);
        Level.run(0.3f);
        Assert.False(image.activeSelf);
    }

    [Fact]
    public void countsMetOnTheLevelAndInTheInventoryAtOnceMoveOnOneStep()
    {
        // The inserted hint starts on zero farms, and the farm hint is given a finish count of 0,
        // so both conditions are met at once. They still advance one step at a time: nothing is
        // shown at 1.2 seconds, the farm hint shows at 2.5 seconds and the inventory hint at 3.8
        // seconds.
        level.tutorial.hints.Insert(0, new TutorialHint { start_object_name = "farm", start_object_count = 0 });
        level.tutorial.hints[1].finish_object_count = 0;
        Level.run(1.2f);
        Assert.False(image.activeSelf);
        Level.run(1.3f);
        Assert.Equal("This farm gives food", text);
        Level.run(1.3f);
        Assert.True(image.activeSelf);
        Assert.Equal("Your items are kept here", text);
    }

    [Fact]
    public void aHintEndsWhenItsObjectIsGone()
    {
        Level.run(1.2f);
        // Stage -1 counts as the farm being gone, so its hint is hidden within 0.1 seconds.
        level.farm.config.current_stage = -1;
        Level.run(0.1f);
        Assert.False(image.activeSelf);
        Level.run(1.2f);
        Assert.Equal("Your items are kept here", text);
    }

    [Theory]
    [InlineData(-1f, false)]
    [InlineData(1f, true)]
    public void aClickOnAHintMovesOnUnlessItsDurationIsNegative(float _duration, bool _moves_on)
    {
        // A click hides the hint in both cases, but with duration -1 no next hint appears 1.3
        // seconds later.
        level.tutorial.hints[0].duration = _duration;
        Level.run(1.2f);
        Level.mouse(image.transform.position, true);
        Assert.False(image.activeSelf);
        Level.run(1.3f);
        Assert.Equal(_moves_on, image.activeSelf);
    }

    [Fact]
    public void hintsTurnedOffInTheProfileKeepTheImageHiddenWhileStepsGoOn()
    {
        // With hints off, the apple still finishes the first step, so turning hints back on shows
        // the second hint.
        level.profile.current_profile.isShowHint = false;
        Level.run(1.2f);
        Assert.False(image.activeSelf);
        level.inventory.addInventoryObject("apple", 1);
        Level.run(0.1f);
        level.profile.current_profile.isShowHint = true;
        Level.run(1.2f);
        Assert.True(image.activeSelf);
        Assert.Equal("Your items are kept here", text);
    }

    [Fact]
    public void anOpenUIPanelHoldsTheTutorial()
    {
        // While the shop panel is open, no hint shows even after 3 seconds; once it closes, the
        // first hint appears within 1.2 seconds.
        level.shop_panel.SetActive(true);
        Level.run(3f);
        Assert.False(image.activeSelf);
        level.shop_panel.SetActive(false);
        Level.run(1.2f);
        Assert.True(image.activeSelf);
    }
}
