/*
 * Tests for the wave-combat scene. Each test starts it with Start, drives it with Play commands
 * such as frames, mouse, key down, up and tap, scroll, show and click, then checks ship
 * transforms, ObjectPool lists, StatBlock hit points, Spawner values and the printed label lines.
 * Frame counts are game time at 0.02 seconds a frame, so 50 frames make one second and 150 make
 * one three-second wave interval. Objects are looked up by name on every access, so after a
 * restart the helpers return the new scene's objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Wave-survival jobs (21-24) on the example's WaveCombatScene.</summary>
public class WaveJobTests : SceneTest
{
    static GameObject Ship => GameObject.Find("PlayerShip");
    static ObjectPool Pool(string name) => GameObject.Find(name).GetComponent<ObjectPool>();
    static ObjectPool[] EnemyPools => new[] { Pool("BasicPool"), Pool("SwiftPool") };
    /// <summary>
    /// Reached through the GUI object's children on each access, so after a restart it refers to
    /// the new scene's panel, not the old one.
    /// </summary>
    static GameObject ResetMenuPanel => GameObject.Find("GUI").transform.Find("ResetMenu").gameObject;

    /// <summary>
    /// Counts every active object with a Brain, so it includes the Director's enemy as well as the
    /// pooled ones.
    /// </summary>
    static List<GameObject> Enemies() =>
        Engine.SceneObjects().Where(o => o.activeInHierarchy && o.GetComponent<Brain>() != null).ToList();

    /// <summary>
    /// playerThing picks the side: true gives the player's rounds, false the enemies'.
    /// </summary>
    static List<StandardBullet> Rounds(bool player) => Engine.SceneObjects()
        .Where(o => o.activeInHierarchy).Select(o => o.GetComponent<StandardBullet>())
        .Where(b => b != null && b.stats.playerThing == player).ToList();

    /// <summary>
    /// Vector2 drops z, so only the play plane counts.
    /// </summary>
    static float Distance(GameObject a, GameObject b) => Vector2.Distance(a.transform.position, b.transform.position);

    /// <summary>
    /// Skips "label " (6 characters), the name and ": " (2), hence name.Length + 8. For "label
    /// HPText: HP: 3" it returns "HP: 3". TrimEnd drops a '\r' left by CRLF output, and First
    /// throws if no such label was shown.
    /// </summary>
    static string LabelText(string shown, string name) =>
        shown.Split('\n').Select(l => l.TrimEnd('\r')).First(l => l.StartsWith("label " + name + ": ")).Substring(name.Length + 8);

    /// <summary>
    /// Log collects everything printed to the console since the test began.
    /// </summary>
    void NoExceptions() => Assert.DoesNotContain("[Exception]", Log);

    // Job 21
    [Fact]
    public void PlayerShip_ThrustsSteersAimsFiresPooledRounds_FlareAndCameraFollow()
    {
        Start("WaveCombatScene");
        GameObject ship = Ship;
        Camera cam = Camera.main;

        // Pointer to the right of the ship: the turret turns to it and Mouse0 fires rounds that fly there.
        Play("mouse 1240 360\nframes 1\ndown Mouse0\nframes 30\nup Mouse0");
        // The turret's up vector is its aim, and x of 1 means it points straight right.
        Vector3 aim = ship.transform.Find("Turret").up;
        Assert.Equal(1f, aim.x, 2);
        List<StandardBullet> rounds = Rounds(true);
        // A range rather than one count, since 30 frames of holding fire can fit two or three
        // shots.
        Assert.InRange(rounds.Count, 2, 3);
        Assert.All(rounds, r => Assert.Contains(r.gameObject, Pool("PlayerRounds").activeObjects));
        // Rounds stay on the horizontal line through the ship and never go left of it.
        Assert.All(rounds, r => { Assert.True(r.transform.position.x >= 0f); Assert.Equal(0f, r.transform.position.y, 2); });

        // W thrusts along the nose, with the flare shown while the key is held.
        GameObject flare = ship.transform.Find("shipFlare").gameObject;
        Assert.False(flare.activeSelf);
        Play("down W\nframes 50");
        Assert.True(flare.activeSelf);
        // One second of thrust with the nose up moves the ship 4 units up.
        Assert.Equal(4f, ship.transform.position.y, 1);
        Play("up W\nframes 1");
        Assert.False(flare.activeSelf);

        // D steers clockwise; S then backs off along the new heading.
        Play("down D\nframes 25\nup D");
        // Half a second of D turns the nose 60 degrees clockwise, so up.x is sin 60, about 0.866,
        // and the heading is (0.866, 0.5).
        Assert.Equal(0.866f, ship.transform.up.x, 2);
        Vector3 before = ship.transform.position;
        Play("down S\nframes 25\nup S");
        Vector3 moved = ship.transform.position - before;
        // Half a second of S moves 2 units backwards along that heading: (-1.732, -1.0).
        Assert.Equal(-0.866f * 2, moved.x, 1);
        Assert.Equal(-0.5f * 2, moved.y, 1);

        // The camera has glided after the ship; the wheel zooms in and out.
        Play("frames 50");
        Assert.True(Vector2.Distance(cam.transform.position, ship.transform.position) < 1f);
        Assert.Equal(-10f, cam.transform.position.z);
        Play("scroll 1\nframes 1");
        // One wheel step in gives 5, and the two steps out below give 7.
        Assert.Equal(5f, cam.orthographicSize);
        Play("scroll -1\nframes 1\nscroll -1\nframes 1");
        Assert.Equal(7f, cam.orthographicSize);
        NoExceptions();
    }

    // Job 22
    [Fact]
    public void Waves_GrowEveryThreeSeconds_NearThePlayer_AndEnemiesCloseInAndFire()
    {
        Start("WaveCombatScene");
        GameObject ship = Ship;

        // 149 frames is 2.98 seconds, just short of the first wave.
        Play("frames 149");
        Assert.Empty(Enemies());
        Play("frames 3");
        Assert.Equal(1, EnemyPools.Sum(p => p.activeObjects.Count));   // 0 kills + 1 wave
        Assert.Equal(2, Enemies().Count);                              // and the Director's
        // The Director's one starts anywhere in 200 x 200; beyond 20 it is teleported 7-10 away on each axis.
        Assert.Contains("Firing teleport flare", Log);
        // 7 to 10 on each axis puts the Director's enemy between about 9.9 (7, 7) and 14.1 (10,
        // 10) from the ship, and the wave's enemies must fall in the same band.
        Assert.All(Enemies(), e => Assert.InRange(Distance(e, ship), 9.5f, 14.5f));
        Play("frames 150");
        // Second wave: budget is 0 kills + 2 waves, so 2 more pooled enemies, 3 in all.
        Assert.Equal(1 + 2, EnemyPools.Sum(p => p.activeObjects.Count));
        Assert.Equal(5, Enemies().Count);

        // They close in on the player and fire at it.
        List<GameObject> enemies = Enemies();
        // Sums distances for the enemies captured now; the same list is measured again after 150
        // frames.
        float before = enemies.Sum(e => Distance(e, ship));
        bool fired = false;
        for (int i = 0; i < 150; i++)
        {
            Play("frames 1");
            // Checked every frame, since a round that is fired and then expires would be missed by
            // a single check at the end.
            fired |= Rounds(false).Count > 0;
        }
        // Each enemy must have closed in by more than one unit on average.
        Assert.True(enemies.Sum(e => Distance(e, ship)) < before - enemies.Count);
        Assert.True(fired);
        NoExceptions();
    }

    // Job 23
    [Fact]
    public void PlayerRounds_KillAnEnemy_ItReturnsToItsPool_AndTheLabelsUpdate()
    {
        Start("WaveCombatScene");
        GameObject ship = Ship;
        StatBlock playerStats = ship.GetComponent<StatBlock>();
        Play("frames 152");
        Dictionary<GameObject, float> spawned = Enemies().ToDictionary(e => e, e => Distance(e, ship));
        Play("frames 25");

        // The one closing in fastest.
        GameObject target = spawned.Keys.OrderBy(e => Distance(e, ship) - spawned[e]).First();
        StatBlock stats = target.GetComponent<StatBlock>();
        ObjectPool pool = stats.originPool.GetComponent<ObjectPool>();
        // Re-aims at the target each frame and fires for one frame, giving up after 400 frames.
        for (int i = 0; i < 400 && target.activeSelf; i++)
        {
            Play(Point(target.transform.position));
            Play("down Mouse0\nframes 1");
        }
        Play("up Mouse0");
        // Read at once, because rounds still in flight may add kills in the frames that follow.
        int kills = Spawner.hits;

        Assert.False(target.activeSelf);
        Assert.Contains(target, pool.readyObjects);
        Assert.DoesNotContain(target, pool.activeObjects);
        // A returned enemy is parked at its pool's position.
        Assert.Equal(pool.transform.position, target.transform.position);
        // hp[0] is current and hp[1] full strength, as the damage checks below compare them.
        Assert.Equal(stats.hp[1], stats.hp[0]);   // back at full strength for its next wave
        Assert.Equal(1, kills);

        // Waits up to 40 × 25 frames, 20 seconds, for the first damage to the player.
        for (int i = 0; i < 40 && playerStats.hp[0] == playerStats.hp[1]; i++) Play("frames 25");
        string shown = Play("frames 50\nshow");   // rounds still in flight may kill more
        Assert.Equal("Hits: " + Spawner.hits, LabelText(shown, "HitsText"));
        Assert.True(playerStats.hp[0] < playerStats.hp[1]);   // the enemies' rounds hit back
        Assert.Equal("HP: " + playerStats.hp[0], LabelText(shown, "HPText"));
        float clock = float.Parse(LabelText(shown, "TimeText"), CultureInfo.InvariantCulture);
        float later = float.Parse(LabelText(Play("frames 50\nshow"), "TimeText"), CultureInfo.InvariantCulture);
        // 50 frames later the clock label must read one second more.
        Assert.Equal(clock + 1, later, 1);   // game seconds

        // The next wave counts the kill: kills + waves so far.
        var spawner = GameObject.Find("Spawner").GetComponent<Spawner>();
        int active = EnemyPools.Sum(p => p.activeObjects.Count);
        // spawner.seconds is taken as time since the last wave, so game time minus it, divided by
        // 3, gives the waves so far.
        int waves = (int)Math.Round((later - spawner.seconds) / 3);
        // Frames to pass the next 3-second mark plus one: with seconds at 1.0 that is (2 / 0.02) +
        // 1 = 101.
        Play("frames " + (int)Math.Ceiling((3 - spawner.seconds) / 0.02f + 1));
        // The new wave's budget counts every kill plus every wave including itself.
        Assert.Equal(Spawner.hits + waves + 1, spawner.pointBudget);
        // All enemies counted before must still be active, and the new wave adds exactly the
        // budget.
        Assert.Equal(active + spawner.pointBudget, EnemyPools.Sum(p => p.activeObjects.Count));
        NoExceptions();
    }

    // Job 24
    [Fact]
    public void Death_StopsTimeAndShowsTheMenu_EscapePausesZResumes_RestartReloads_XQuits()
    {
        Start("WaveCombatScene");
        GameObject menu = ResetMenuPanel;
        Play("frames 50\ntap Escape");
        Assert.True(menu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        string paused = LabelText(Play("frames 20\nshow"), "TimeText");
        // With timeScale 0 the clock label does not move across 20 frames.
        Assert.Equal(paused, LabelText(Play("frames 20\nshow"), "TimeText"));
        Play("tap Z");
        Assert.False(menu.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        GameObject ship = Ship;
        // At most 600 rounds of 5 frames, 60 game seconds, re-aiming at the nearest enemy, until
        // the ship is gone.
        for (int i = 0; i < 600 && ship.activeSelf; i++)   // firing at the nearest on the way
        {
            GameObject nearest = Enemies().OrderBy(e => Distance(e, ship)).FirstOrDefault();
            if (nearest != null) Play(Point(nearest.transform.position));
            Play("down Mouse0\nframes 5");
        }
        Play("up Mouse0");
        Assert.False(ship.activeSelf);
        Assert.NotEqual(0, Spawner.hits);
        // Gives the death two frames to stop time and show the menu.
        Play("frames 2");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(menu.activeSelf);
        Assert.False(WaveMaster.staticWaveMaster.gameActive);

        // After death the menu keys neither hide the menu nor start time again.
        string dead = LabelText(Play("show"), "TimeText");
        Play("tap Escape\ntap Z\nframes 20");
        Assert.True(menu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(dead, LabelText(Play("show"), "TimeText"));

        // Restart: a fresh scene that runs at once.
        Play("click ResetMenu.Restart\nframes 50");
        GameObject fresh = Ship;
        Assert.NotNull(fresh);
        Assert.NotSame(ship, fresh);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ResetMenuPanel.activeSelf);
        Assert.True(WaveMaster.staticWaveMaster.gameActive);
        string shown = Play("show");
        // About 1 second after 50 frames shows the clock restarted from zero.
        Assert.Equal(1f, float.Parse(LabelText(shown, "TimeText"), CultureInfo.InvariantCulture), 1);
        // The kill counter, a static, is cleared by the restart.
        Assert.Equal("Hits: 0", LabelText(shown, "HitsText"));
        // 50 + 102 frames passes the 3-second mark once, so one wave.
        Play("frames 102");
        Assert.Equal(1, EnemyPools.Sum(p => p.activeObjects.Count));   // 0 kills + 1 wave

        Play("tap X");
        Assert.True(Host.Quit);
        NoExceptions();
    }

    // Rules the jobs rest on

    [Fact]
    public void Pool_BuildsPastAByteCount_ActivatesSeveralInOneFrame_BuildingMoreWhenItRunsDry()
    {
        Start("WaveCombatScene");
        // 300 is more than a byte can hold; the pool must still build all of them on the next
        // frame.
        Pool("PlayerRounds").buildToCount = 300;
        Play("frames 1");
        Assert.Equal(300, Pool("PlayerRounds").readyObjects.Count);
        ObjectPool pool = Pool("BasicPool");
        Assert.Equal(5, pool.readyObjects.Count);

        // The pool holds 5 ready, so taking 7 in one frame makes it build more.
        List<GameObject> taken = Enumerable.Range(0, 7).Select(_ => pool.Activate()).ToList();

        // No object is handed out twice.
        Assert.Equal(7, taken.Distinct().Count());
        Assert.All(taken, o => Assert.True(o.activeSelf));
        Assert.Equal(7, pool.activeObjects.Count);
        Assert.Empty(taken.Except(pool.activeObjects));
        NoExceptions();
    }

    [Fact]
    public void Enemy_WithThePlayerOffItsFrontRight_TurnsToFaceIt()
    {
        Start("WaveCombatScene");
        Play("frames 152");
        GameObject enemy = EnemyPools.SelectMany(p => p.activeObjects).First();

        // Nose 45 degrees left of the line to the player: the player is at bearing 1.
        enemy.transform.SetPositionAndRotation(new Vector3(0, -8, 0), Quaternion.Euler(0, 0, 45));
        Play("frames 25");

        Vector3 toPlayer = Ship.transform.position - enemy.transform.position;
        // 0.924 is cos 22.5 degrees, so the nose must come within 22.5 degrees of the player in
        // half a second.
        Assert.True(Vector3.Dot(enemy.transform.up, toPlayer.normalized) > 0.924f);   // within 22.5 degrees
        NoExceptions();
    }

    [Fact]
    public void JoustingEnemy_HoldsFireUntilItFacesThePlayer()
    {
        Start("WaveCombatScene");
        Play("frames 1");
        // Activated by hand so the test places this enemy itself; its rounds come from a child
        // pool.
        GameObject enemy = Pool("SwiftPool").Activate();
        ObjectPool rounds = enemy.GetComponentInChildren<ObjectPool>();

        // Within its weapon range, nose away from the player.
        enemy.transform.SetPositionAndRotation(new Vector3(0, -3, 0), Quaternion.Euler(0, 0, 180));
        Play("frames 10");
        Assert.Empty(rounds.activeObjects);

        // Identity rotation points the nose up at the player, and firing must start within 2
        // frames.
        enemy.transform.SetPositionAndRotation(new Vector3(0, -3, 0), Quaternion.identity);
        Play("frames 2");
        Assert.NotEmpty(rounds.activeObjects);
        NoExceptions();
    }

    [Fact]
    public void Rounds_PassThroughTheirOwnSide_AndHurtOnlyTheOther()
    {
        Start("WaveCombatScene");
        StatBlock playerStats = Ship.GetComponent<StatBlock>();

        // The player's rounds leave from inside the player's ship.
        Play("mouse 640 700\ndown Mouse0\nframes 100\nup Mouse0");
        // 100 frames of firing from inside the ship leave its hit points untouched.
        Assert.Equal(playerStats.hp[1], playerStats.hp[0]);
        Assert.Contains("Collision is friendly, ignoring", Log);

        // The enemies' rounds leave from inside the enemies, which close in on one another around the player.
        for (int i = 0; i < 40 && playerStats.hp[0] == playerStats.hp[1]; i++) Play("frames 25");
        Assert.True(playerStats.hp[0] < playerStats.hp[1]);
        // Enemies' rounds that start inside other enemies must leave them at full strength, and no
        // kill is counted.
        Assert.All(Enemies(), e => Assert.Equal(e.GetComponent<StatBlock>().hp[1], e.GetComponent<StatBlock>().hp[0]));
        Assert.Equal(0, Spawner.hits);
        NoExceptions();
    }

    [Fact]
    public void PlayerRound_ShotDown_IsNotThePlayersDeath()
    {
        Start("WaveCombatScene");
        Play("mouse 640 700\ntap Mouse0");
        // A single tap yields exactly one round; Single throws otherwise.
        StandardBullet round = Rounds(true).Single();

        // Destroying a player round must send it back to its pool, without ending the game or
        // counting a kill.
        round.stats.TakeDamage(1, 0);

        Assert.False(round.gameObject.activeSelf);
        Assert.Contains(round.gameObject, Pool("PlayerRounds").readyObjects);
        Assert.True(WaveMaster.staticWaveMaster.gameActive);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, Spawner.hits);
        NoExceptions();
    }
}
