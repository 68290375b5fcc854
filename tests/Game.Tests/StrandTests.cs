using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StrandTests : GameTest
{
    private PoopSpawner Spawner => Find<PoopSpawner>("Butt");

    private Rigidbody Hips => Find<Rigidbody>("Hips");

    private static SpiderClinger[] Limbs => UnityEngine.Object.FindObjectsOfType<SpiderClinger>();

    private const string Level = "click PlayButton\nclick ChapterPanel1\nwait 0.02\n";

    private void Play(string commands) => Type(Level + "wait 1.6\n" + commands);

    private void Until(Func<bool> done)
    {
        for (var frames = 0; frames < 300 && !done(); frames++)
        {
            Type("wait 0.017");
        }
    }

    /// <summary>Held left grows a chained, one-coloured strand with sound and eyes; release stops it.</summary>
    [Fact]
    public void ExtendGrowsChainedStrandUntilReleasedThenToFullLength()
    {
        Play("point 640 700\npress leftButton\nwait 0.3");
        Assert.NotNull(Find<Transform>("EyeL"));
        Assert.Contains("sound extend at (0.00, 0.40, 0.00)", Output);
        Type("release leftButton\nwait 0.05");
        var length = Spawner.CurrentLength;
        Type("wait 0.3");
        Assert.InRange(length, 5, 25);
        Assert.Equal(length, Spawner.CurrentLength);
        Assert.Null(Find<Transform>("EyeL"));
        Type("press leftButton\nwait 1");
        var segments = Spawner._currentSegments;
        Assert.Equal(Spawner.MaxLength, segments.Count);
        for (var i = 0; i < segments.Count; i++)
        {
            var next = i + 1 < segments.Count ? segments[i + 1].Rigidbody : Find<Rigidbody>("Butt");
            Assert.Same(next, segments[i].Joint.connectedBody);
        }
        var colour = segments[0].GetComponentInChildren<MeshRenderer>().material.color;
        Assert.NotEqual(Color.white, colour);
        Assert.All(segments, s => Assert.Equal(colour, s.GetComponentInChildren<MeshRenderer>().material.color));
    }

    /// <summary>Held right removes the newest segments first; the last one flings the held crate.</summary>
    [Fact]
    public void RetractRemovesNewestFirstAndLastSegmentFlingsHeldCrate()
    {
        Play("point 510 386\nwait 0.1\npress leftButton\nwait 1.2\nrelease leftButton");
        var before = Spawner._currentSegments.ToList();
        Type("press rightButton\nwait 0.5");
        var left = Spawner.CurrentLength;
        Assert.InRange(left, 10, 25);
        Assert.Equal(before.Take(left), Spawner._currentSegments);
        Assert.True(before[left] == null);
        Assert.Contains("sound retract", Output);
        Type("wait 1");
        Assert.Equal(0, Spawner.CurrentLength);
        Assert.Contains("Last segment", Output);
        Assert.True(Find<Rigidbody>("Crate").velocity.magnitude > 20);
    }

    /// <summary>Both buttons pinch: sound, strand forgotten and cut from the spawn point, arms spin in the air.</summary>
    [Fact]
    public void PinchDetachesAndForgetsStrandAndSpinsArmsInTheAir()
    {
        Type(Level + "press leftButton\nwait 0.2\npress rightButton\nwait 0.05\nrelease leftButton\nrelease rightButton");
        Assert.Contains("wishPinchPoopDown", Output);
        Assert.Contains("sound pinch", Output);
        Assert.Equal(0, Spawner.CurrentLength);
        Assert.False(Spawner.IsExtending);
        var segments = UnityEngine.Object.FindObjectsOfType<PoopSegment>();
        Assert.True(segments.Length > 2);
        Assert.Equal(1, segments.Count(s => s.Joint == null));
        Assert.DoesNotContain(segments, s => s.Joint != null && s.Joint.connectedBody == Find<Rigidbody>("Butt"));
        Assert.NotNull(Find<AddTorqueForTime>("ArmL"));
        Assert.NotNull(Find<AddTorqueForTime>("ArmR"));
    }

    /// <summary>The pointer selects point and normal, the hips turn to it, a press sets it with the indicator and steers the tip.</summary>
    [Fact]
    public void AimSelectsPointTurnsHipsAndPressSetsTargetThatSteersTheTip()
    {
        Play("point 541 338\nwait 0.1");
        var selector = PlayerTargetSelector.Instance;
        Assert.True(selector.HasTarget && !selector.HasPlayerSetTarget);
        Assert.Equal(-2, selector.SelectedPoint.x, 1);
        Assert.Equal(Vector3.up, selector.SelectedNormal);
        Assert.True(Vector3.Angle(-Hips.transform.up, selector.SelectedPoint - Hips.position) < 45);
        Type("press leftButton\nwait 0.05");
        Assert.True(selector.HasPlayerSetTarget);
        Assert.Equal(-2, Find<SelectionIndicator>("SelectionIndicator(Clone)").transform.position.x, 1);
        Type("wait 0.55");
        Assert.True(Spawner._currentSegments[0].transform.position.x < -0.3);
    }

    /// <summary>The tip sticks to the crate in range: joint, stick sound and effect, target cleared.</summary>
    [Fact]
    public void GrabSticksTipToCrateInRange()
    {
        Play("point 510 386\nwait 0.1\npress leftButton\nwait 1");
        var grabber = Spawner._currentSegments[0];
        Assert.Contains(grabber.GetComponents<ConfigurableJoint>(), j => j.connectedBody == Find<Rigidbody>("Crate"));
        Assert.True(Spawner.HasGrabbed);
        Assert.Contains("sound stick at", Output);
        Assert.NotNull(Find<Transform>("StickEffect(Clone)"));
        Assert.False(PlayerTargetSelector.Instance.HasPlayerSetTarget);
    }

    /// <summary>While grabbed, A pushes the hips left, the arms with them and the legs the other way.</summary>
    [Fact]
    public void SwingPushesHipsArmsAndLegsWhileGrabbed()
    {
        Play("point 541 338\nwait 0.1\npress leftButton\nwait 1\nrelease leftButton\npress a\nwait 0.5");
        Assert.True(Hips.velocity.x < -1);
        Assert.True(Find<Rigidbody>("ArmL").velocity.x < -0.2);
        Assert.True(Find<Rigidbody>("LegL").velocity.x > 0.1);
    }

    /// <summary>Space makes the four limbs stick to the ground and the hips face; release lets go.</summary>
    [Fact]
    public void ClingSticksLimbsWhileSpaceHeld()
    {
        Type("press space");
        Play("");
        Assert.All(Limbs, l => Assert.True(l.HasAttached));
        Assert.Equal(4, Output.Split("sound limbStick").Length - 1);
        Assert.True(Find<FaceTarget>("Hips").enabled);
        Type("release space\nwait 0.05");
        Assert.All(Limbs, l => Assert.False(l.HasAttached || l.enabled));
        Assert.False(Find<FaceTarget>("Hips").enabled);
    }

    /// <summary>Pitch is 1 until half length then rises to 1.8 while extending; 1 + (max-current)/max while retracting; it stops at either end.</summary>
    [Fact]
    public void PooperPitchFollowsLengthWhileExtendingAndRetracting()
    {
        Play("point 640 700\npress leftButton");
        var audio = Find<AudioSource>("Hips");
        var max = Spawner.MaxLength;
        for (var i = 0; i < 11; i++)
        {
            Type("wait 0.1");
            var length = Spawner.CurrentLength;
            Assert.Equal(1 + Mathf.Clamp01((length - max / 2f) / (max / 2f)) * 0.8f, audio.pitch, 4);
            Assert.Equal(length < max, audio.isPlaying);
        }
        Type("release leftButton\npress rightButton");
        for (var i = 0; i < 16; i++)
        {
            Type("wait 0.1");
            var length = Spawner.CurrentLength;
            Assert.Equal(length > 0, audio.isPlaying);
            Assert.Equal(1 + (max - Math.Max(length, 1)) / (float)max, audio.pitch, 4);
        }
    }

    /// <summary>PlayerCling: the grip drops on the second hit within 3 s, and re-gripping is ignored for 0.4 s after a hit.</summary>
    [Fact]
    public void ClingDropsOnSecondHitAndIgnoresRegripFor0_4Seconds()
    {
        Type("press space");
        Play("wait 2");
        var cling = Find<PlayerCling>("Player");
        cling.TakeDamage();
        Type("wait 0.5");
        Assert.True(cling.ClingingOn);
        Assert.All(Limbs, l => Assert.True(l.HasAttached));
        cling.TakeDamage();
        Assert.False(cling.ClingingOn);
        Assert.All(Limbs, l => Assert.False(l.enabled));
        Type("wait 0.3");
        Assert.False(cling.ClingingOn);
        Type("wait 0.15");
        Assert.True(cling.ClingingOn);
        Assert.All(Limbs, l => Assert.True(l.enabled));
    }

    /// <summary>PoopGrabber: no ground grab without a set target; with one, a jointed anchor on the ground counts as grabbed; ignored bodies are never grabbed.</summary>
    [Fact]
    public void GrabberNeedsSetTargetForGroundAndNeverGrabsIgnoredBodies()
    {
        Play("point 640 700\npress leftButton\nwait 0.1\npoint 640 338\nwait 0.5");
        Assert.True(PlayerTargetSelector.Instance.HasTarget);
        Assert.False(Spawner.HasGrabbed);
        Type("release leftButton\npoint 541 338\nwait 0.1\npress leftButton\nwait 0.6");
        var anchor = Find<Rigidbody>("PoopAnchor(Clone)");
        Assert.Contains(Spawner._currentSegments[0].GetComponents<ConfigurableJoint>(), j => j.connectedBody == anchor);
        Assert.True(Spawner.HasGrabbed);
        Type("release leftButton\npress rightButton\nwait 1.5\nrelease rightButton");
        Spawner.ToIgnore.Add(Find<Rigidbody>("Crate"));
        Type("point 510 386\nwait 0.1\npress leftButton\nwait 0.95");
        var tip = Spawner._currentSegments[0].transform.position;
        Assert.True(Vector3.Distance(tip, Find<Collider>("Crate").ClosestPoint(tip)) < 0.5f);
        Assert.False(Spawner.HasGrabbed);
    }

    /// <summary>A target set within reach of the full-length tip is grabbed in that frame, and its indicator goes.</summary>
    [Fact]
    public void TargetSetWithinReachOfTipIsGrabbedAtOnce()
    {
        Play("point 640 700\npress leftButton\nwait 1.2\nrelease leftButton\npoint 541 338\nwait 0.1\npress leftButton\nwait 0.6");
        Assert.True(Spawner.HasGrabbed);
        Assert.Null(Find<SelectionIndicator>("SelectionIndicator(Clone)"));
    }

    /// <summary>PoopSpawner: Retract with no segments does nothing; Extend(false) stops a retract.</summary>
    [Fact]
    public void SpawnerRetractWithoutSegmentsIsIgnoredAndExtendFalseStopsRetract()
    {
        Play("");
        Spawner.Retract(true);
        Assert.False(Spawner.IsRetracting);
        Type("point 640 700\npress leftButton\nwait 1.2\nrelease leftButton\npress rightButton\nwait 0.2");
        Assert.True(Spawner.IsRetracting);
        Spawner.Extend(false);
        var length = Spawner.CurrentLength;
        Type("wait 0.3");
        Assert.False(Spawner.IsRetracting);
        Assert.Equal(length, Spawner.CurrentLength);
    }

    /// <summary>Retract listeners: the hips keep 10% of their velocity; only while clinging are they pinned to the last segment for a while.</summary>
    [Fact]
    public void RetractEndKeepsTenthOfHipsVelocityAndPinsHipsOnlyWhileClinging()
    {
        Play("point 640 700\npress leftButton\nwait 0.3\nrelease leftButton\npress rightButton");
        Until(() => Spawner.CurrentLength == 1);
        Hips.velocity = new Vector3(4, 0, 0);
        Until(() => Spawner.CurrentLength == 0);
        Assert.Equal(0.4f, Hips.velocity.x, 1);
        Assert.Null(Hips.GetComponent<ConfigurableJoint>());
        Type("release rightButton\npress space\nwait 0.5\npress leftButton\nwait 0.3\nrelease leftButton\npress rightButton");
        Until(() => Spawner.CurrentLength == 0);
        Assert.NotNull(Hips.GetComponent<ConfigurableJoint>());
        Assert.Contains("Connect to ground", Output);
        Type("wait 0.5");
        Assert.Null(Hips.GetComponent<ConfigurableJoint>());
    }

    /// <summary>SpiderClinger: limb holds weaken to 3000 while retracting and return to unbreakable after.</summary>
    [Fact]
    public void LimbHoldsWeakenWhileRetractingAndStrengthenAfter()
    {
        Type("press space");
        Play("point 640 700\npress leftButton\nwait 0.3\nrelease leftButton");
        var joints = Limbs.Select(l => l.GetComponent<ConfigurableJoint>()).ToArray();
        Assert.All(joints, j => Assert.Equal(float.PositiveInfinity, j.breakForce));
        Type("press rightButton\nwait 0.1");
        Assert.All(joints, j => Assert.Equal(3000f, j.breakForce));
        Until(() => !Spawner.IsRetracting);
        Type("wait 0.05");
        Assert.All(joints, j => Assert.Equal(float.PositiveInfinity, j.breakForce));
    }
}
