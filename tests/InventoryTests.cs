/*
 * Checks the inventory panel, whose child objects are the item slots, each with "icon", "text" and
 * "flash" children. Each test adds and removes items by name, then reads the slot objects and the
 * level's item count. Adding an item fills the first free slot or adds to the count of the slot
 * already holding it. An item without an icon takes no slot, and a count that drops to zero frees
 * its slot. The panel's position follows the camera aspect.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using game;

public class InventoryTests
{
    readonly Level level = new Level();

    /// <summary>
    /// Slots are taken by child order of the panel, so slot(0) is the first slot.
    /// </summary>
    GameObject slot(int i) => level.inventory.inventory_panel.transform.GetChild(i).gameObject;

    /// <summary>
    /// Finds the named child of slot i and returns its component T.
    /// </summary>
    T part<T>(int i, string _name) => CommonIncludes.getChildGameObject(slot(i), _name).GetComponent<T>();

    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets a fresh Level that has already
    /// run 0.1 seconds.
    /// </summary>
    public InventoryTests()
    {
        Level.run(0.1f);
    }

    [Fact]
    public void itemsAreShownInTheFirstFreeSlotsWithTheirIconAndCount()
    {
        Assert.False(slot(0).activeSelf);
        level.inventory.addInventoryObject("apple", 2);
        level.inventory.addInventoryObject("coin", 1);
        // The second apple joins the first slot, making 2 + 1 = 3, so the coin stays in slot 1.
        level.inventory.addInventoryObject("apple", 1);
        Assert.True(slot(0).activeSelf);
        Assert.Equal("apple", part<Image>(0, "icon").sprite.name);
        Assert.Equal("3", part<Text>(0, "text").text);
        Assert.True(part<ParticleSystem>(0, "flash").isPlaying);
        Assert.Equal("coin", part<Image>(1, "icon").sprite.name);
        Assert.Equal(3, level.level.getInventoryObjectCount("apple"));

        // 3 - 1 = 2: the slot stays in use and only its text changes.
        level.inventory.removeInventoryObject("apple", 1);
        Assert.Equal("2", part<Text>(0, "text").text);
    }

    [Fact]
    public void anItemWithNoIconTakesNoSlot()
    {
        level.inventory.addInventoryObject("stone", 1);
        Assert.False(slot(0).activeSelf);
        Assert.Equal(0, level.level.getInventoryObjectCount("stone"));
    }

    [Fact]
    public void aCountThatReachesZeroFreesTheSlotForTheNextItem()
    {
        level.inventory.addInventoryObject("apple", 2);
        level.inventory.addInventoryObject("coin", 1);
        // Apple drops to 2 - 2 = 0, so slot 0 is freed while the coin still holds slot 1.
        level.inventory.removeInventoryObject("apple", 2);
        Assert.False(slot(0).activeSelf);
        Assert.Equal(0, level.level.getInventoryObjectCount("apple"));
        level.inventory.removeInventoryObject("coin", 1);
        // Coin was at 0 and left its slot, so it returns to the first free slot, slot 0, with a
        // fresh count of 4.
        level.inventory.addInventoryObject("coin", 4);
        Assert.True(slot(0).activeSelf);
        Assert.Equal("coin", part<Image>(0, "icon").sprite.name);
        Assert.Equal("4", part<Text>(0, "text").text);
    }

    [Fact]
    public void itemsStayWhenThePanelIsTurnedOffAndOn()
    {
        level.inventory.addInventoryObject("apple", 2);
        // Turning the panel object off and on keeps the count, so one more apple gives 2 + 1 = 3.
        level.inventory.gameObject.SetActive(false);
        level.inventory.gameObject.SetActive(true);
        level.inventory.addInventoryObject("apple", 1);
        Assert.Equal("3", part<Text>(0, "text").text);
    }

    [Theory]
    [InlineData(2f, 908.25f)]
    [InlineData(5f / 4f, 623.2f)]
    public void thePanelFollowsTheScreenAspect(float _aspect, float _x)
    {
        level.main_camera.aspect = _aspect;
        // The y of 7 is set before the run; the run replaces only x with a value taken from the
        // aspect.
        level.inventory.inventory_panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 7f);
        Level.run(0.1f);
        Assert.Equal(_x, level.inventory.inventory_panel.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(7f, level.inventory.inventory_panel.GetComponent<RectTransform>().anchoredPosition.y);
    }
}
