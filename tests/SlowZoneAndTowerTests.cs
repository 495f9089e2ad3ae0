/*
 * Checks the slow zone and the tower. Units whose position lies inside the slow zone run at half
 * speed, and speed is read again after each short run. The tower shoots the enemy whose weather it
 * handles. The bullet is seen between the tower and the target, and the target dies when the
 * bullet lands. An enemy of another weather is left alone. The tower fires only while it is
 * working and its current stage is named "work_stage".
 */
using System.Linq;
using UnityEngine;
using Xunit;
using game;

public class SlowZoneAndTowerTests
{
    readonly Level level = new Level();

    [Fact]
    public void theSlowZoneSlowsUnitsInsideWhileTheGroundImageIsHidden()
    {
        Level.run(0.2f);
        Assert.Equal(1f, level.hero.getSpeed());
        Assert.Equal(1f, level.worker.getSpeed());
        Assert.Equal(100f, level.slow_zone.GetComponent<CUniversalObject>().config.arr_stage[1].stage_time);

        // (1.5, -1.5) lies inside the zone, so speed is 1 × 0.5; at (2.5, 0) the worker is outside
        // again and back to 1.
        level.worker.transform.position = new Vector3(1.5f, -1.5f);
        Level.run(0.1f);
        Assert.Equal(0.5f, level.worker.getSpeed());
        level.worker.transform.position = new Vector3(2.5f, 0f);
        Level.run(0.1f);
        Assert.Equal(1f, level.worker.getSpeed());

        // Once the ground image is shown, the hero's speed reads 2.
        CommonIncludes.getChildGameObject(level.slow_zone, "ground_image").GetComponent<SpriteRenderer>().enabled = true;
        Level.run(0.1f);
        Assert.Equal(2f, level.hero.getSpeed());
    }

    [Fact]
    public void theTowerShootsAnEnemyOfItsWeatherWhichDiesWhenTheBulletLands()
    {
        CEnemy _target = level.enemy_controller.enemies[0];
        Vector3 _target_position = _target.transform.position;
        GameObject _bullet = CommonIncludes.getChildGameObject(level.tower.gameObject, "bullet");
        Level.run(0.6f);
        Assert.True(level.tower.GetComponent<AudioSource>().isPlaying);
        Assert.True(_bullet.GetComponent<SpriteRenderer>().enabled);
        // Mid-flight, the bullet's x lies between 20 and the target's x.
        Assert.True(_bullet.transform.position.x > 20f && _bullet.transform.position.x < _target_position.x);
        Assert.True(_target);
        Level.run(0.6f);
        Assert.False(_target);
        Assert.False(_bullet.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(_target_position.x, _bullet.transform.position.x);
    }

    [Fact]
    public void theTowerLeavesAnEnemyOfAnotherWeather()
    {
        // After 10 seconds, only the snow enemy is left.
        Level.run(10f);
        Assert.Equal(new[] { "snow_enemy" }, level.enemy_controller.enemies.Select(_enemy => _enemy.name));
        Assert.Equal(E_WEATHER_TYPE.E_WEATHER_SNOW, level.enemy_controller.enemies[0].weather);
    }

    [Theory]
    [InlineData(false, "work_stage")]
    [InlineData(true, "build_stage")]
    public void theTowerFiresOnlyWhileItWorksInItsWorkStage(bool _work, string _stage)
    {
        // One case is not working in "work_stage", the other is working in "build_stage"; in both,
        // all three weathered enemies survive 3 seconds and no shot sound plays.
        level.tower.is_object_work = _work;
        level.tower.config.arr_stage[0].stage_name = _stage;
        Level.run(3f);
        Assert.Equal(3, level.enemy_controller.enemies.Count(_enemy => _enemy.weather != E_WEATHER_TYPE.E_WEATHER_NONE));
        Assert.False(level.tower.GetComponent<AudioSource>().isPlaying);
    }
}
