/*
 * Each test enters chapter 1 from the main menu through typed commands, lets the game run for set
 * spans, then finds objects by name and asserts on their poses, velocities, components or
 * presence. The checks cover scripts that add a force or torque for a time and then remove
 * themselves, objects that copy another's pose, scripts that turn or steady bodies, collider pairs
 * kept apart, effects that expire, pulsing scales and the selection indicator. Hits is attached to
 * objects to record what they collide with, and GameTest gives each test a fresh engine and
 * output.
 */
using System.Collections.Generic;
using System.Linq;
using Framework;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest
{
    /// <summary>
    /// The commands follow the level's first 0.02 s wait; with the default empty string the last
    /// line run is empty.
    /// </summary>
    private void Level(string commands = "") => Type("click PlayButton\nclick ChapterPanel1\nwait 0.02\n" + commands);

    /// <summary>
    /// Collects the name of each collider reported on entering a collision, in order and with
    /// repeats, so an exact list such as a single "Ground" also proves there was no second contact.
    /// </summary>
    private class Hits : MonoBehaviour
    {
        public readonly List<string> Names = new List<string>();

        /// <summary>
        /// Private and never called here: the test relies on the engine calling it by name, as
        /// Unity does with its message methods.
        /// </summary>
        private void OnCollisionEnter(Collision collision) => Names.Add(collision.collider.name);
    }

    /// <summary>A pinch in the air spins the arms for 1 s; a wall lift pushes the strand up for 0.2 s.</summary>
    [Fact]
    public void TimedTorqueAndForceActThenRemoveThemselves()
    {
        // The left button is held 0.2 s before the right is pressed, then both are held together
        // for 0.05 s and released; right after, the arm must carry the torque script.
        Level("press leftButton\nwait 0.2\npress rightButton\nwait 0.05\nrelease leftButton\nrelease rightButton");
        var arm = Find<Rigidbody>("ArmL");
        Assert.NotNull(arm.GetComponent<AddTorqueForTime>());
        // 0.3 s later the torque must still be acting, turning the arm faster than 100 about z.
        Type("wait 0.3");
        Assert.True(arm.angularVelocity.z > 100);
        // 1.4 s after the release the torque script must be gone; the new 1.3 s hold with the
        // pointer at this screen spot brings the lift.
        Type("wait 1.1\npoint 346 517\nwait 0.1\npress leftButton\nwait 1.3");
        Assert.Null(arm.GetComponent<AddTorqueForTime>());
        var lift = Object.FindObjectsOfType<AddForceForTime>();
        // The count is exact, so a different number of bodies receiving the lift fails here.
        Assert.Equal(20, lift.Length);
        Type("wait 0.1");
        // 0.1 s on, the first lifted body rises faster than 10; 0.1 s after that, no lift script
        // remains.
        Assert.True(lift[0].GetComponent<Rigidbody>().velocity.y > 10);
        Type("wait 0.1");
        Assert.Empty(Object.FindObjectsOfType<AddForceForTime>());
    }

    [Fact]
    public void FollowersTrackTheirTargetsAsPlayerFalls()
    {
        Level("wait 0.5");
        var hips = Find<Rigidbody>("Hips").transform;
        var mesh = Find<FollowRigidbody>("HipsMesh").transform;
        // Assert.Equal on Vector3 goes through its exact Equals, not the approximate ==, so after
        // 0.5 s of falling the rig and the mesh must match the hips' position exactly.
        Assert.Equal(hips.position, Find<FollowTransform>("CameraRig").transform.position);
        Assert.Equal(hips.position, mesh.position);
        Assert.Equal(hips.rotation, mesh.rotation);
        Assert.Equal(Find<Rigidbody>("Head").position, Find<FollowAtOffset>("Head").transform.position);
        Assert.True(Find<EnemyGun>("Gun").transform.rotation == Find<FollowRotation>("GunMesh").transform.rotation);
    }

    /// <summary>The hips turn to the pointed point, the ring spins, and the alerted goon faces, aims and holds its pose.</summary>
    [Fact]
    public void FacingAndHoldingScriptsTurnAndSteadyBodies()
    {
        // Pointing at this spot and waiting 1.6 s must leave the hips with no spin at all,
        // compared exactly; pointing elsewhere must then start a spin faster than 5 within 0.05 s.
        Level("point 640 700\nwait 1.6");
        var hips = Find<Rigidbody>("Hips");
        Assert.Equal(Vector3.zero, hips.angularVelocity);
        Type("point 510 386\nwait 0.05");
        Assert.True(hips.angularVelocity.magnitude > 5);
        Type("press leftButton\nwait 0.05\nrelease leftButton\nwait 0.5");
        // Half a second after the click the ring's yaw lies between 40 and 60 degrees.
        Assert.InRange(Find<AutoRotate>("IndicatorRing").transform.eulerAngles.y, 40, 60);
        // Moving the hips into the goon's view alerts it; after 1.5 s the gun's forward must lie
        // within about 11.5° of the line to the hips (cos > 0.98), the goon's hips within about
        // 18° horizontally, and the bubble within about 8° of the camera.
        hips.position = new Vector3(5, 0.4f, 3);
        Type("wait 1.5");
        var gun = Find<EnemyGun>("Gun").transform;
        Assert.True(Vector3.Dot(gun.forward, (hips.position - gun.position).normalized) > 0.98f);
        Assert.True(Vector3.Dot(Find<Rigidbody>("GoonHips").transform.forward, (hips.position - gun.position).WithY(0).normalized) > 0.95f);
        var bubble = Find<FaceCamera>("SpeechBubble").transform;
        Assert.True(Vector3.Dot(bubble.forward, (Camera.main.transform.position - bubble.position).WithY(0).normalized) > 0.99f);
        // Tilting the gun 40° about z while keeping its yaw, and pushing the goon at 3 along z,
        // tests the holding: after 1 s the gun is within about 18° of upright and the goon's z
        // stays within 1 of zero, where 1 s at 3 would cover 3 units.
        gun.rotation = Quaternion.Euler(0, gun.eulerAngles.y, 40);
        var goon = Find<Rigidbody>("GoonHips");
        goon.velocity = new Vector3(0, 0, 3);
        Type("wait 1");
        Assert.True(gun.up.y > 0.95f);
        Assert.InRange(goon.position.z, -1, 1);
    }

    /// <summary>Head and hips, limbs and body, and new strand pieces and the pieces they spawn inside (a scaled, offset box too) never collide.</summary>
    [Fact]
    public void IgnoredColliderPairsNeverTouch()
    {
        Level();
        var plank = new GameObject("Plank").AddComponent<Hits>();
        plank.gameObject.AddComponent<Rigidbody>();
        // The box is offset and stretched: with no rotation, TransformPoint puts its local centre
        // (-1, 0, 0) at (-2.6, 2, 0) + (2, 1, 1)·(-1, 0, 0) = (-4.6, 2, 0).
        plank.gameObject.AddComponent<BoxCollider>().center = new Vector3(-1, 0, 0);
        plank.transform.position = new Vector3(-2.6f, 2, 0);
        plank.transform.localScale = new Vector3(2, 1, 1);
        plank.gameObject.AddComponent<IgnoreOverlappingColliders>();
        var hips = Find<Rigidbody>("Hips").gameObject.AddComponent<Hits>();
        var head = Find<Rigidbody>("Head").gameObject.AddComponent<Hits>();
        // After 1.6 s a click at this spot makes a strand piece; its clone is found 0.02 s later
        // and watched for 0.5 s.
        Type("wait 1.6\npoint 640 700\npress leftButton\nwait 0.02");
        var tip = Find<PoopGrabber>("GrabberSegment(Clone)").gameObject.AddComponent<Hits>();
        Type("wait 0.5");
        var body = new[] { "Hips", "Head", "ArmL", "ArmR", "LegL", "LegR" };
        // The hips must touch the ground, so the empty overlaps below show the pairs being ignored
        // rather than no contact happening at all.
        Assert.Contains("Ground", hips.Names);
        Assert.Empty(hips.Names.Intersect(body));
        Assert.Empty(head.Names.Intersect(body));
        Assert.Contains("Ground", tip.Names);
        // The tip may touch the ground but never another strand piece.
        Assert.DoesNotContain("Segment(Clone)", tip.Names);
        Assert.Equal(new[] { "Ground" }, plank.Names);
    }

    [Fact]
    public void RigLeavesPlayerBubbleMovesToHeadAndEffectsExpire()
    {
        // A click held 0.1 s; afterwards the camera rig has no parent and the speech bubble sits
        // under GoonHead.
        Level("press leftButton\nwait 0.1\nrelease leftButton");
        Assert.Null(Find<FollowTransform>("CameraRig").transform.parent);
        Assert.Equal("GoonHead", Find<EnemyGun>("Gun").speechBubble.transform.parent.name);
        var splurt = Find<ParticleSystem>("Splurt(Clone)");
        Type("wait 0.85");
        // Compared with == rather than Assert.Null, since Assert.Null checks only the reference,
        // which the variable keeps after the effect is destroyed; the effect must end between 0.85
        // and 1.05 s from here.
        Assert.True(splurt != null);
        Type("wait 0.2");
        Assert.True(splurt == null);
    }

    [Fact]
    public void FlagRingAndSmoochTextPulse()
    {
        // Clicking at this spot starts the flag and ring pulses; 0.5 s later both are slightly
        // enlarged, the ring by under 1%.
        Level("wait 0.1\npoint 519 222\npress leftButton\nwait 0.05\nrelease leftButton\nwait 0.5");
        Assert.InRange(Find<LerpScale>("GoalFlag").transform.localScale.x, 1.001f, 1.05f);
        Assert.InRange(Find<PingPongScale>("IndicatorRing").transform.localScale.x, 1.001f, 1.01f);
        // Kiss is loaded straight through the engine; 4.3 s in, a click shows the smooch text,
        // whose tilt must change within 0.1 s while staying under about 1°, since sin 1° ≈ 0.0175.
        Engine.LoadScene("Kiss");
        Type("wait 4.3\npress leftButton\nwait 0.1");
        var smooch = Find<SmoochText>("SmoochText").transform;
        var tilt = smooch.rotation;
        Type("wait 0.1");
        Assert.NotEqual(tilt, smooch.rotation);
        Assert.InRange(smooch.up.x, -0.0175f, 0.0175f);
    }

    [Fact]
    public void IndicatorFollowsFallingCrateHidesAndDisappears()
    {
        // The same click selects the crate; the indicator starts 0.5 in front of it along -z.
        Level("wait 0.1\npoint 519 222\npress leftButton\nwait 0.05\nrelease leftButton");
        var indicator = Find<SelectionIndicator>("SelectionIndicator(Clone)");
        var crate = Find<Rigidbody>("Crate").transform;
        var offset = indicator.transform.position - crate.position;
        Assert.InRange(offset.z, -0.51f, -0.49f);
        Type("wait 0.5");
        Assert.True(crate.position.y < 0.6f);
        // After 0.5 s the crate has fallen below 0.6 and the indicator has kept its offset to
        // within 0.001.
        Assert.True((indicator.transform.position - crate.position - offset).magnitude < 0.001f);
        // Disable removes the ring's pulse at once; Deselect then plays the disappear clip, and
        // the indicator is destroyed between 0.45 and 0.55 s later.
        indicator.Disable();
        Assert.Null(Find<PingPongScale>("IndicatorRing"));
        PlayerTargetSelector.Instance.Deselect();
        Assert.Equal("disappear", indicator.GetComponent<Animation>().clip.name);
        Type("wait 0.45");
        Assert.True(indicator != null);
        Type("wait 0.1");
        Assert.True(indicator == null);
    }
}
