/*
 * Plays chapter 1 through typed commands and checks the goon, bullets, damage, the time scale,
 * level changes and sounds. Results come both from objects found by name and from lines the engine
 * prints, such as "sound name at (x, y, z)" with two decimals from Vector3.ToString and "scene
 * Name". Grab and InRange are shared command scripts, and Hit builds the damage used on the goon.
 * Static state such as ChapterController.lastChapterUnlocked is set before the level where a test
 * needs it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Waits 1.6 s, points at a screen spot and holds the left button 1 s; InRange then holds d for
    /// 2 s with a held during the second of them.
    /// </summary>
    private const string Grab = "wait 1.6\npoint 541 338\nwait 0.1\npress leftButton\nwait 1\nrelease leftButton";
    private const string InRange = Grab + "\npress d\nwait 1\npress a\nwait 1\nrelease a\nrelease d";

    private void Level(string commands = "") => Type("click PlayButton\nclick ChapterPanel1\nwait 0.02\n" + commands);

    /// <summary>
    /// Counts printed lines starting with the prefix, repeats included; output cleared earlier is
    /// not counted.
    /// </summary>
    private int Count(string start) => Output.Split('\n').Count(l => l.StartsWith(start));

    /// <summary>
    /// Found afresh on each read, so it gives the hips of the current scene.
    /// </summary>
    private static Rigidbody Hips => Find<Rigidbody>("Hips");

    /// <summary>
    /// Normal damage at (8, 1, 0) pointing up; the hurt effect's position is checked against that
    /// point.
    /// </summary>
    private static DamageData Hit(int amount) => new DamageData(DamageType.Normal, amount, new Vector3(8, 1, 0), Vector3.up);

    [Fact]
    public void GoonSeeingPlayerInRangeAlertsAimsAndFires()
    {
        Level(InRange);
        var aim = Find<FaceTarget>("Gun");
        // After InRange the goon has alerted, shows its bubble and aims at the hips; 1.7 s later
        // it has fired from (7.40, 0.30, 0.00) and the gun has moved more than 0.01 along x from
        // there.
        Assert.Contains("sound alert at (8.00, 0.50, 0.00)", Output);
        Assert.True(aim.enabled && Find<EnemyGun>("Gun").speechBubble.activeSelf);
        Assert.Equal(Hips.transform, aim.target);
        Type("wait 1.7");
        Assert.Contains("sound gunshot at (7.40, 0.30, 0.00)", Output);
        Assert.True(Mathf.Abs(Find<Rigidbody>("Gun").position.x - 7.4f) > 0.01f);
    }

    [Fact]
    public void BulletHittingPlayerBleedsAndPinchesStrand()
    {
        Level(InRange);
        var spawner = Object.FindObjectOfType<PoopSpawner>();
        // The strand is longer than 1 before the bullet and 0 after it.
        Assert.True(spawner.CurrentLength > 1);
        Type("wait 1.7");
        Assert.NotNull(Find<ParticleSystem>("Blood(Clone)"));
        Assert.Equal(0, spawner.CurrentLength);
    }

    [Fact]
    public void RetractingLastSegmentOnGoonKnocksItOut()
    {
        // The left button held 1.4 s at the goon's screen spot, then the right button 1.5 s.
        Level("wait 1.6\npoint 1046 359\nwait 0.1\npress leftButton\nwait 1.4\nrelease leftButton\npress rightButton\nwait 1.5\nrelease rightButton");
        Assert.True(Find<Damageable>("Goon").IsDead);
        Assert.False(Find<EnemyGun>("Gun").enabled);
        Assert.Contains("sound hugeFart at (8.00, 0.50, 0.00)", Output);
    }

    [Fact]
    public void DamageLowersHealthAndRunsHandlers()
    {
        Level("wait 0.1");
        var goon = Find<Damageable>("Goon");
        var mesh = Find<MeshRenderer>("GoonHips").material;
        var colour = mesh.color;
        // Health falls from 3 to 2, the renderer's material turns red and the hurt effect appears
        // at the hit point; 0.15 s later the colour is back.
        goon.TakeDamage(Hit(1));
        Assert.Equal(2, goon.CurrentHealth);
        Assert.Equal(Color.red, mesh.color);
        Assert.Contains("sound goonHurt at (8.00, 0.50, 0.00)", Output);
        Assert.Equal(new Vector3(8, 1, 0), Find<ParticleSystem>("GoonHurtEffect(Clone)").transform.position);
        Type("wait 0.15");
        Assert.Equal(colour, mesh.color);
        Assert.False(goon.IsDead);
    }

    [Fact]
    public void FunctionKeysSnapTimeScaleAndBack()
    {
        Level("wait 0.1");
        // Each key sets its scale with a fixed step of 0.01 times it, so f1 gives 0.1 and 0.001;
        // the same key again returns to 1. Both values are compared exactly.
        foreach (var (key, scale) in new[] { ("f1", 0.1f), ("f2", 0.5f), ("f3", 0.8f), ("f4", 0.9f) })
        {
            Type($"press {key}\nwait 0.02\nrelease {key}\nwait 0.02");
            Assert.Equal(scale, Time.timeScale);
            Assert.Equal(0.01f * scale, Time.fixedDeltaTime);
            Type($"press {key}\nwait 0.02\nrelease {key}\nwait 0.02");
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void BackspaceReloadsLevelAndResetsTime()
    {
        // F1 slows time first, so the reload must bring the scale back to 1 and the fixed step to
        // 0.01.
        Level("wait 0.5\npress f1\nwait 0.02\nrelease f1");
        ClearOutput();
        Type("press backspace\nwait 0.02");
        Assert.Contains("scene Chapter1", Output);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.01f, Time.fixedDeltaTime);
    }

    [Fact]
    public void EscapeGoesBackToChapterSelectAndResetsTime()
    {
        // As with the reload, leaving for the menu must restore time.
        Level("wait 0.1\npress f1\nwait 0.02\nrelease f1");
        ClearOutput();
        Type("press escape\nwait 0.02");
        Assert.Contains("scene Menu", Output);
        Assert.NotNull(Find<Transform>("ChapterSelectHolder"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.01f, Time.fixedDeltaTime);
    }

    [Fact]
    public void PassingLevelEndSavesNextChapterAndLoadsKiss()
    {
        // Holding d for 10 s after the grab reaches the level end; progress is saved both in prefs
        // and in the static field.
        Level(Grab + "\npress d\nwait 10");
        Assert.Contains("scene Kiss", Output);
        Assert.Equal(1, PlayerPrefs.GetInt("LastChapterUnlocked"));
        Assert.Equal(1, ChapterController.lastChapterUnlocked);
    }

    [Fact]
    public void CameraZoneHidesMarkersAndEasesFieldOfViewOncePassed()
    {
        // One second after the grab the zone and end markers are hidden and the field of view is
        // still exactly 60; 1.5 s later it has eased to between 55 and 59.5.
        Level(Grab + "\npress d\nwait 1");
        var camera = Find<Camera>("MainCamera");
        Assert.False(Find<MeshRenderer>("CameraZone").enabled || Find<MeshRenderer>("LevelEnd").enabled);
        Assert.Equal(60, camera.fieldOfView);
        Type("wait 1.5");
        Assert.InRange(camera.fieldOfView, 55, 59.5f);
    }

    [Fact]
    public void LandingsAndStrandOnCrateMakeImpactSounds()
    {
        Level("wait 1.6\npoint 510 386\nwait 0.1\npress leftButton\nwait 1.2");
        Assert.Contains("sound crateHit at (-3.00, -0.01, 2.50)", Output);
        Assert.Contains("sound thud at (0.00, -0.03, 0.00)", Output);
        Assert.Contains("sound squelch", Output);
    }

    /// <summary>The time scale eases to its target without overshoot, down and up; F6 eases down and snaps back; freeze holds.</summary>
    [Fact]
    public void TimeScaleEasesToTarget()
    {
        Level("wait 0.1");
        var time = TimeManager.Instance;
        // 0.25 s after the request the scale lies between the start and the target, and 1 s later
        // it is exactly the target, with the fixed step at 0.01 times it, 0.005 for 0.5.
        time.LerpTimeScaleTo(0.5f);
        Type("wait 0.25");
        Assert.InRange(Time.timeScale, 0.55f, 0.95f);
        Type("wait 1");
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(0.005f, Time.fixedDeltaTime);
        time.LerpTimeScaleTo(1f);
        Type("wait 0.25");
        Assert.InRange(Time.timeScale, 0.55f, 0.95f);
        Type("wait 1");
        Assert.Equal(1f, Time.timeScale);
        // F6 held 0.25 s eases down, reaching 0.021 to 0.04 after 3 s more; a second press snaps
        // straight to 1.
        Type("press f6\nwait 0.25\nrelease f6");
        Assert.InRange(Time.timeScale, 0.2f, 0.6f);
        Type("wait 3");
        Assert.InRange(Time.timeScale, 0.021f, 0.04f);
        Type("press f6\nwait 0.02\nrelease f6");
        Assert.Equal(1f, Time.timeScale);
        // Frozen, the scale stays 0 across 0.5 s of waiting; unfreezing restores 1 at once.
        time.FreezeTime();
        Type("wait 0.5");
        Assert.Equal(0f, Time.timeScale);
        time.UnfreezeTime();
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>A stutter stops time for 0.06 s of real time; a repeat keeps the first saved scale; disabled, it does nothing.</summary>
    [Fact]
    public void StutterPausesBrieflyAndRestoresFirstScale()
    {
        Level("wait 0.1");
        var time = TimeManager.Instance;
        time.SnapTimeScaleTo(0.5f);
        // The second Stutter comes while the scale is already 0; the scale is still 0 at 0.07 s,
        // and getting 0.5 back at 0.09 s rather than 0 shows the first saved scale is kept.
        time.Stutter();
        Type("wait 0.02");
        Assert.Equal(0f, Time.timeScale);
        time.Stutter();
        Type("wait 0.05");
        Assert.Equal(0f, Time.timeScale);
        Type("wait 0.02");
        Assert.Equal(0.5f, Time.timeScale);
        // Disabled, the manager leaves 0.5 untouched.
        time.enabled = false;
        time.Stutter();
        Assert.Equal(0.5f, Time.timeScale);
    }

    /// <summary>Invulnerability blocks damage and death; heals stop at max; death comes once; handlers see every hit.</summary>
    [Fact]
    public void DamageableRules()
    {
        Level("wait 0.1");
        var goon = Find<Damageable>("Goon");
        // While invulnerable, 5 damage and a Die call change nothing and print no goon sound.
        goon.SetInvulnerable(true);
        goon.TakeDamage(Hit(5));
        goon.Die(Hit(5));
        Assert.Equal(3, goon.CurrentHealth);
        Assert.False(goon.IsDead);
        Assert.DoesNotContain("sound goon", Output);
        goon.SetInvulnerable(false);
        // 3 − 2 = 1, then +1 = 2, +5 stops at 3, and −3 = 0 brings death.
        goon.TakeDamage(Hit(2));
        goon.GetHealth(1);
        Assert.Equal(2, goon.CurrentHealth);
        goon.GetHealth(5);
        Assert.Equal(3, goon.CurrentHealth);
        goon.TakeDamage(Hit(3));
        Assert.True(goon.IsDead);
        // Hurt sounds and effects come from the hits of 2, 3 and 1, the last after death, so 3
        // each; the extra damage and Die add no second death sound.
        goon.TakeDamage(Hit(1));
        goon.Die(Hit(1));
        Assert.Equal(1, Count("sound goonDie"));
        Assert.Equal(3, Count("sound goonHurt"));
        Assert.Equal(3, Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "GoonHurtEffect(Clone)"));
    }

    /// <summary>The gun stands down 1.2 s after losing sight, and holds fire behind a layer 6 wall or behind its back.</summary>
    [Fact]
    public void GunStandsDownAndHoldsFireWithoutClearView()
    {
        Level("wait 1.6");
        var aim = Find<FaceTarget>("Gun");
        var bubble = Find<EnemyGun>("Gun").speechBubble;
        // With the hips at x = 4 the goon alerts within 1 s; moved to x = -3 it still aims at 1.1
        // s and has stood down by 1.3 s.
        Hips.position = new Vector3(4, 0.4f, 0);
        Type("wait 1");
        Assert.True(aim.enabled && bubble.activeSelf);
        Hips.position = new Vector3(-3, 0.4f, 0);
        Type("wait 1.1");
        Assert.True(aim.enabled);
        Type("wait 0.2");
        Assert.False(aim.enabled || bubble.activeSelf);
        // The wall moved between the goon and the hips keeps it from alerting; then, with the wall
        // away and the hips at x = 11, it stays down while the goon's hips face +x.
        var wall = Find<BoxCollider>("Wall").transform;
        wall.position = new Vector3(6, 2, 0);
        Hips.position = new Vector3(4, 0.4f, 0);
        Type("wait 1.5");
        Assert.False(aim.enabled);
        wall.position = new Vector3(-6, 2, 0);
        Hips.position = new Vector3(11, 0.4f, 0.5f);
        Type("wait 0.75");
        Assert.False(aim.enabled);
        Assert.True(Find<FaceTarget>("GoonHips").direction.x > 0.9f);
        // No shot is fired anywhere in this test.
        Assert.DoesNotContain("gunshot", Output);
    }

    /// <summary>A bullet touching three player colliders at once hurts the clinging once (one more hit drops the grip), then freezes, hides and goes.</summary>
    [Fact]
    public void BulletDamagesPlayerOnceThenHidesAndGoes()
    {
        Level("wait 3.2\npress space\nwait 0.1");
        var nozzle = Find<Transform>("Nozzle");
        // After space at 3.2 s the player clings; the nozzle is placed at this point and aimed
        // straight down before firing.
        nozzle.position = new Vector3(0.15f, 0.45f, 0);
        nozzle.forward = Vector3.down;
        Find<EnemyGun>("Gun").FireGun();
        Type("wait 0.02");
        // Several blood effects mean the bullet touched several colliders, yet the player still
        // clings, so only one hit counted; one more hit lets go.
        Assert.True(Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "Blood(Clone)") > 1);
        var cling = Find<PlayerCling>("Player");
        Assert.True(cling.ClingingOn);
        cling.TakeDamage();
        Assert.False(cling.ClingingOn);
        // After the hit the bullet is frozen with its mesh gone, and it is destroyed within 0.12
        // s.
        Assert.True(Find<Projectile>("Bullet(Clone)").GetComponent<Rigidbody>().isKinematic);
        Assert.Null(Find<MeshRenderer>("BulletMesh"));
        Type("wait 0.12");
        Assert.Null(Find<Projectile>("Bullet(Clone)"));
    }

    /// <summary>Only layer 6 hits sound (the crate lands on the goon's head silently); two at once give one sound.</summary>
    [Fact]
    public void ImpactSoundsOnlyForLayer6AndOncePerDelay()
    {
        Level("wait 1.6");
        var crate = Find<Rigidbody>("Crate");
        // Dropped from 2.5 up here, the crate's landing on the goon's head is silent, giving one
        // crateHit in 1 s.
        crate.position = new Vector3(8, 2.5f, 0);
        Type("wait 1");
        Assert.Equal(1, Count("sound crateHit"));
        // Thrown at (-5, -5, 0) from this point, it strikes two layer 6 surfaces together but adds
        // one sound, 2 in all.
        crate.position = new Vector3(-4.96f, 0.54f, 2.5f);
        crate.velocity = new Vector3(-5, -5, 0);
        Type("wait 0.5");
        Assert.Equal(2, Count("sound crateHit"));
    }

    /// <summary>The crate squelches only for strand pieces, and at most once a second while one stays touching it.</summary>
    [Fact]
    public void CollisionSoundOnlyForTagAndOncePerStayTime()
    {
        Level("wait 1.6\npoint 640 700\npress leftButton\nwait 0.3\nrelease leftButton\nwait 0.5");
        // The strand lies where the crate will be moved, untouched until then, so no squelch yet.
        Assert.DoesNotContain("squelch", Output);
        var crate = Find<Rigidbody>("Crate");
        crate.position = new Vector3(0.3f, 0.5f, 0);
        Type("wait 0.02");
        // On arrival more than one squelch prints; over 2.5 s of staying, at most one a second
        // gives 2 or 3.
        Assert.True(Count("sound squelch") > 1);
        ClearOutput();
        Type("wait 2.5");
        Assert.InRange(Count("sound squelch"), 2, 3);
    }

    [Fact]
    public void LevelEndNeverLowersUnlockedChapter()
    {
        ChapterController.lastChapterUnlocked = 2;
        // Chapter 2 is already unlocked and time is slowed before the hips are sent past the end
        // at x = 25; the save keeps 2 and time is restored on leaving.
        Level("wait 0.1\npress f2\nwait 0.02\nrelease f2");
        Hips.position = new Vector3(25, 0.4f, 0);
        Type("wait 0.1");
        Assert.Contains("scene Kiss", Output);
        Assert.Equal(2, PlayerPrefs.GetInt("LastChapterUnlocked"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.01f, Time.fixedDeltaTime);
    }
}
