using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The first level, seen from -z: the player drops in at x 0 beside a crate; a wall stands at the
/// left, a goon with a gun guards the way right, the level end lies beyond it; the camera follows
/// the player's hips.
/// </summary>
public static class Chapter1Scene
{
    /// <summary>
    /// Layers: 6 for ground and wall, 10 for the player's parts, 11 for the crate and the goon. The
    /// masks below depend on these numbers, so moving a body to another layer takes it out of those
    /// masks.
    /// </summary>
    public static void Build()
    {
        var prefabs = Kit.Prefabs();
        // The ground spans x -10 to 40 and z -10 to 10, with its top at y 0. The goon at x 8 and
        // the level end at x 24 both stand on it.
        Kit.Box("Ground", null, new Vector3(15, -0.5f, 0), new Vector3(50, 1, 20), 6);
        // The wall spans x -6.5 to -5.5 and y 0 to 4.
        Kit.Box("Wall", null, new Vector3(-6, 2, 0), new Vector3(1, 4, 20), 6);
        // A centre at y 1.5 with size 1 puts the crate's bottom at y 1, so it drops one unit onto
        // the ground.
        var crate = Body("Crate", null, new Vector3(-3, 1.5f, 2.5f), Vector3.one, 11).gameObject;
        crate.AddComponent<Grabbable>();
        crate.AddComponent<ImpactSounds>().sound = new SoundManager.ImpactSoundBank { clips = new[] { Kit.Clip("crateHit") } };
        var squelch = crate.AddComponent<OnCollisionSound>();
        squelch.onCollision = Kit.Bank("squelch");
        // This matches the "Poop" tag that Segment gives both strand segment prefabs.
        squelch.collisionTag = "Poop";

        // This must come before the CameraZone, which takes the spawner and the camera returned
        // here.
        var spawner = Player(prefabs, out var camera);
        Goon(prefabs, new Vector3(8, 0, 0));
        var zone = Kit.Make("CameraZone", null, new Vector3(3, 1, 0));
        zone.AddComponent<MeshRenderer>();
        zone.AddComponent<CameraZone>().Set("_poopSpawner", spawner).Set("_camera", camera).Set("_targetFOV", 50f);
        var end = Kit.Make("LevelEnd", null, new Vector3(24, 1, 0));
        end.AddComponent<MeshRenderer>();
        end.AddComponent<LevelEndZone>();
        var flag = Kit.Make("GoalFlag", end.transform, new Vector3(24, 2.5f, 0));
        flag.AddComponent<MeshRenderer>();
        flag.AddComponent<LerpScale>();

        var game = new GameObject("Game");
        game.AddComponent<GameController>();
        game.AddComponent<ChapterController>().Set("_chapterIndex", 0).Set("_poopSpawner", spawner);
        game.AddComponent<TimeManager>();
        game.AddComponent<RestartScene>();
        var indicator = Kit.Make("SelectionIndicator", prefabs, Vector3.zero);
        indicator.AddComponent<Animation>();
        var ring = Kit.Make("IndicatorRing", indicator.transform, Vector3.zero);
        ring.AddComponent<MeshRenderer>();
        ring.AddComponent<AutoRotate>();
        ring.AddComponent<PingPongScale>();
        // The mask (1 << 6) | (1 << 11) = 2112 lets the pointer pick points on the ground, wall,
        // crate and goon, never on the player's own layer 10. The component built inline on the
        // indicator serves as the prefab.
        game.AddComponent<PlayerTargetSelector>().Set("_layerMask", (LayerMask)((1 << 6) | (1 << 11))).Set("_selectionIndicatorPrefab",
            indicator.AddComponent<SelectionIndicator>().Set("_visualObject", ring.transform).Set("_disappearClip", new AnimationClip("disappear")));
    }

    /// <summary>
    /// Builds the ragdoll player, its strand spawner, its visuals and its camera rig. Returns the
    /// spawner and hands out the camera for the CameraZone.
    /// </summary>
    private static PoopSpawner Player(Transform prefabs, out Camera camera)
    {
        var player = Kit.Make("Player", null, Vector3.zero);
        var body = Kit.Make("Body", player.transform, Vector3.zero).transform;
        // The hips span y 5 to 5.8, well above the ground's top at 0, so the player drops in.
        var hips = Body("Hips", body, new Vector3(0, 5.4f, 0), new Vector3(0.5f, 0.8f, 0.4f), 10);
        // The radius is half of size.x, 0.25, so the head spans 5.85 to 6.35, 0.05 above the hips'
        // top.
        var head = Body("Head", body, new Vector3(0, 6.1f, 0), new Vector3(0.5f, 0.5f, 0.5f), 10, true);
        var arms = new[] { Body("ArmL", body, new Vector3(-0.5f, 5.6f, 0), new Vector3(0.5f, 0.15f, 0.15f), 10), Body("ArmR", body, new Vector3(0.5f, 5.6f, 0), new Vector3(0.5f, 0.15f, 0.15f), 10) };
        var legs = new[] { Body("LegL", body, new Vector3(-0.15f, 5, 0), new Vector3(0.15f, 0.5f, 0.15f), 10), Body("LegR", body, new Vector3(0.15f, 5, 0), new Vector3(0.15f, 0.5f, 0.15f), 10) };
        hips.gameObject.AddComponent<ImpactSounds>().sound = new SoundManager.ImpactSoundBank { clips = new[] { Kit.Clip("thud") } };
        head.gameObject.AddComponent<IgnoreCollider>().colliderParentToIgnore = hips.gameObject;
        var hole = Kit.Make("Butt", hips.transform, hips.position).AddComponent<Rigidbody>();
        // Being kinematic, gravity and contacts never move it apart from the hips it is parented
        // to.
        hole.isKinematic = true;
        // ButtDummy must stay Butt's first child, because the spawner receives it through
        // GetChild(0).
        Kit.Make("ButtDummy", hole.transform, hips.position + Vector3.down * 0.3f);
        // Turning the hips about y after Butt and ButtDummy exist leaves both where they are,
        // since they lie on the hips' vertical axis.
        hips.rotation = Quaternion.Euler(0, 90, 0);

        var anchor = Kit.Anchor("PoopAnchor", prefabs);
        var grabber = Segment("GrabberSegment", prefabs);
        // Only layer 11 (2048), which holds the crate and the goon's hips and head. The goon's gun
        // is on layer 0.
        grabber.gameObject.AddComponent<PoopGrabber>().Set("_grabMask", (LayerMask)(1 << 11)).Set("_poopAnchorPrefab", anchor)
            .Set("_stickSound", Kit.Bank("stick")).onHitEffect = Kit.Effect("StickEffect", prefabs);
        var segment = Segment("Segment", prefabs);
        segment.gameObject.AddComponent<IgnoreOverlappingColliders>().ignoreTime = 0.05f;
        // Body gives each of these one collider, so the ConvertAll below yields six colliders in
        // the same order.
        var bodies = new List<Rigidbody> { hips, head, arms[0], arms[1], legs[0], legs[1] };
        var spawner = hole.gameObject.AddComponent<PoopSpawner>().Set("_poopGrabberSegmentPrefab", grabber).Set("_poopSegmentPrefab", segment)
            .Set("_butthole", hole).Set("_buttholeDummy", hole.transform.GetChild(0)).Set("_toIgnore", bodies)
            .Set("_collidersToIgnoreCollisions", bodies.ConvertAll(b => b.GetComponent<Collider>()).ToArray())
            .Set("_targettingForce", 200f).Set("_splurtEffect", Kit.Effect("Splurt", prefabs));
        spawner.hitEffect = Kit.Effect("HitEffect", prefabs);
        spawner.hitEffectSound = Kit.Bank("hit");
        spawner.hugeFartSound = Kit.Bank("hugeFart");

        var hipsBody = hips.gameObject.AddComponent<HipsBody>();
        hips.gameObject.AddComponent<FaceSelectedTarget>().Set("_poopSpawner", spawner);
        var facing = hips.gameObject.AddComponent<FaceTarget>();
        facing.faceDirection = true;
        facing.angularDrag = 5;
        // The component is added switched off and is handed to PlayerCling as _hipsFacing.
        facing.enabled = false;
        var limbs = new List<SpiderClinger>();
        foreach (var limb in new[] { arms[0], arms[1], legs[0], legs[1] })
        {
            limbs.Add(limb.gameObject.AddComponent<SpiderClinger>().Set("_hipsBody", hipsBody).Set("_poopSpawner", spawner).Set("_stickSound", Kit.Bank("limbStick")));
        }
        arms[0].gameObject.AddComponent<CharacterArmSpin>();
        arms[1].gameObject.AddComponent<CharacterArmSpin>();

        var visuals = Kit.Make("Visuals", player.transform, Vector3.zero).transform;
        Kit.Make("HipsMesh", visuals, hips.position).AddComponent<FollowRigidbody>().Set("_followBody", hips).gameObject.AddComponent<MeshRenderer>();
        var face = Kit.Make("Head", visuals, head.position);
        face.AddComponent<FollowAtOffset>().Set("offset", Vector3.zero).Set("followDummy", body);
        // At z -0.22 the eyes sit on the camera side, inside the head's 0.25 radius. They start
        // inactive and go to Pooper as _eyes.
        var eyes = new[] { Kit.Make("EyeL", face.transform, head.position + new Vector3(-0.1f, 0.05f, -0.22f)).transform, Kit.Make("EyeR", face.transform, head.position + new Vector3(0.1f, 0.05f, -0.22f)).transform };
        foreach (var eye in eyes)
        {
            eye.gameObject.AddComponent<MeshRenderer>();
            eye.gameObject.SetActive(false);
        }

        player.AddComponent<Character>();
        player.AddComponent<Pooper>().Set("_hipsBody", hips).Set("_armsBodies", arms).Set("_legsBodies", legs).Set("_eyes", eyes).Set("_headBody", head)
            .Set("_poopSpawner", spawner).Set("_poopForce", 0.3f).Set("_swingForce", 600f).Set("_pooperAudio", hips.gameObject.AddComponent<AudioSource>())
            .Set("_poopExtend", Kit.Clip("extend")).Set("_poopRetract", Kit.Clip("retract")).Set("_poopPinchSound", Kit.Bank("pinch"));
        player.AddComponent<PlayerCling>().Set("_hipsFacing", facing).Set("_hipsBody", hips)._clingingLimbs = limbs.ToArray();
        player.AddComponent<PlayerInput>();
        // At spawn the legs (4.75 to 5.25) overlap the hips' lower edge (5.0 to 5.8), and the arms
        // touch the hips' sides at x ±0.25.
        var groups = player.AddComponent<IgnoreColliderGroups>();
        groups.colliderGroup1 = new[] { arms[0].gameObject, arms[1].gameObject, legs[0].gameObject, legs[1].gameObject };
        groups.colliderGroup2 = new[] { hips.gameObject, head.gameObject };

        var rig = Kit.Make("CameraRig", player.transform, hips.position);
        rig.AddComponent<FollowTransform>().Set("_followTransform", hips.transform).Set("_fixedUpdate", false).Set("_lateUpdate", true);
        rig.AddComponent<Deparent>().Set("_deparentCompletely", true);
        // The camera sits 3.5 up and 12 back, pitched 16° down. Since 12 × tan 16° ≈ 3.44, the
        // view's centre line passes about 0.06 above the hips.
        camera = Kit.Make("MainCamera", rig.transform, hips.position + new Vector3(0, 3.5f, -12)).AddComponent<Camera>();
        camera.transform.rotation = Quaternion.Euler(16, 0, 0);
        // Camera.main, which PlayerTargetSelector uses, finds the camera by this tag.
        camera.tag = "MainCamera";
        camera.gameObject.AddComponent<GameCamera>();
        return spawner;
    }

    /// <summary>
    /// Builds a goon at 'at': hips, a kinematic head, a floating gun, a bullet prefab and the
    /// damage handling.
    /// </summary>
    private static void Goon(Transform prefabs, Vector3 at)
    {
        var goon = Kit.Make("Goon", null, at);
        // A centre 0.5 up with height 1 makes the hips rest on the ground's top at y 0.
        var hips = Body("GoonHips", goon.transform, at + new Vector3(0, 0.5f, 0), new Vector3(0.5f, 1, 0.4f), 11);
        // The head spans 1.05 to 1.55 above 'at', just over the hips' top at 1. It is kinematic
        // and parented to the hips.
        var head = Body("GoonHead", hips.transform, at + new Vector3(0, 1.3f, 0), new Vector3(0.5f, 0.5f, 0.5f), 11, true);
        var gun = Body("Gun", goon.transform, at + new Vector3(-0.6f, 0.3f, 0), new Vector3(0.3f, 0.3f, 0.3f), 0);
        // The nozzle is made 0.3 along +z before the gun turns. The -90° turn on the next line
        // carries it to 0.3 along -x, toward the player's side.
        var nozzle = Kit.Make("Nozzle", gun.transform, gun.position + new Vector3(0, 0, 0.3f)).transform;
        hips.rotation = gun.rotation = Quaternion.Euler(0, -90, 0);
        var bubble = Kit.Make("SpeechBubble", gun.transform, at + new Vector3(0, 2, 0));
        var grabbable = hips.gameObject.AddComponent<Grabbable>();
        hips.gameObject.AddComponent<HoldInXZPosition>();
        head.isKinematic = true;
        gun.useGravity = false;
        gun.mass = 2;
        gun.gameObject.AddComponent<Grabbable>().Set("_parent", grabbable);
        gun.gameObject.AddComponent<HoldInXZPosition>().Set("_holdForce", 50f);
        gun.gameObject.AddComponent<HoldUpright>();
        Facing(gun, false).angularDrag = 20;
        // GunMesh hangs under the hips, not under the gun, and copies only the gun's rotation.
        Kit.Make("GunMesh", hips.transform, gun.position).AddComponent<FollowRotation>().Set("_followTransform", gun.transform).gameObject.AddComponent<MeshRenderer>();
        bubble.AddComponent<MeshRenderer>();
        bubble.AddComponent<FaceCamera>();
        bubble.AddComponent<SetNewParent>().Set("_newParent", head.transform).Set("_onAwake", true).Set("_onStart", false);

        var bullet = Kit.Make("Bullet", prefabs, Vector3.zero).AddComponent<Rigidbody>();
        // With no gravity, a fired bullet keeps a straight line.
        bullet.useGravity = false;
        bullet.gameObject.AddComponent<SphereCollider>().radius = 0.05f;
        var mesh = Kit.Make("BulletMesh", bullet.transform, Vector3.zero);
        mesh.AddComponent<MeshRenderer>();
        bullet.gameObject.AddComponent<Projectile>().Set("_visuals", mesh).Set("_poopParticles", Kit.Effect("PoopSplat", prefabs))
            .Set("_sparksParticles", Kit.Effect("Sparks", prefabs)).Set("_bloodParticles", Kit.Effect("Blood", prefabs));
        gun.gameObject.AddComponent<EnemyGun>().Set("_hipsFaceTarget", Facing(hips, true)).Set("_headFaceTarget", Facing(head, true)).Set("_bulletPrefab", bullet)
            .Set("_gunNozzle", nozzle).Set("_bulletSpeed", 12f).Set("_gunSound", Kit.Bank("gunshot")).speechBubble = bubble;

        goon.AddComponent<EnemyGoon>().Set("_hipsBody", hips).Set("_alertSound", Kit.Bank("alert"));
        goon.AddComponent<Damageable>().Set("_maxHealth", 3f);
        goon.AddComponent<DamageableAudio>().Set("playAtAlternate", hips.transform).Set("onTakeDamage", Kit.Bank("goonHurt")).Set("onDeath", Kit.Bank("goonDie"));
        // GetComponent<Renderer> finds the MeshRenderer that Body added to each part.
        goon.AddComponent<DamageableFlashColour>().Set("_meshRenderers", new Renderer[] { hips.GetComponent<Renderer>(), head.GetComponent<Renderer>() });
        goon.AddComponent<OnDamageableEffects>().Set("onTakeDamage", Kit.Effect("GoonHurtEffect", prefabs));
    }

    /// <summary>
    /// Every FaceTarget made here turns toward -x, the side where the player starts. Hips and head
    /// face direction; the gun does not.
    /// </summary>
    private static FaceTarget Facing(Rigidbody body, bool direction)
    {
        var facing = body.gameObject.AddComponent<FaceTarget>();
        facing.faceDirection = direction;
        facing.direction = Vector3.left;
        facing.angularDrag = 5;
        return facing;
    }

    /// <summary>
    /// Adds a collider, a MeshRenderer and then a Rigidbody on one object on the given layer. A
    /// sphere takes its radius from size.x / 2 and ignores y and z.
    /// </summary>
    private static Rigidbody Body(string name, Transform parent, Vector3 position, Vector3 size, int layer, bool sphere = false)
    {
        var go = Kit.Make(name, parent, position, layer);
        if (sphere)
        {
            go.AddComponent<SphereCollider>().radius = size.x / 2;
        }
        else
        {
            go.AddComponent<BoxCollider>().size = size;
        }
        go.AddComponent<MeshRenderer>();
        return go.AddComponent<Rigidbody>();
    }

    /// <summary>
    /// The "Poop" tag is what the crate's OnCollisionSound filter matches.
    /// </summary>
    private static PoopSegment Segment(string name, Transform prefabs)
    {
        var segment = Kit.Segment(name, prefabs, new Vector3(0.3f, 0.3f, 0.3f));
        segment.tag = "Poop";
        segment.GetComponent<Rigidbody>().mass = 0.1f;
        return segment;
    }
}
