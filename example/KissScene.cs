using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The kiss: two heads pulled together after a click, and the kisser extending a short strand.
/// </summary>
public static class KissScene
{
    /// <summary>
    /// Taller than the 0.3 cube segments of the first chapter.
    /// </summary>
    private static readonly Vector3 SegmentSize = new Vector3(0.3f, 0.5f, 0.3f);

    public static void Build()
    {
        var camera = MenuScene.View(new Vector3(0, 3, -10));
        MenuScene.Lamp();
        Kit.Box("Ground", null, new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));
        var screen = new GameObject("KissScreen").AddComponent<KissScreen>().Set("_mainCamera", camera);
        // The heads sit at x ±1.5 and y 1.5; kissTarget sits midway at x 0 at the same height.
        screen.maryJaneHead = Head("LeftHead", -1.5f);
        screen.poopyHead = Head("RightHead", 1.5f);
        screen.kissTarget = Kit.Make("KissTarget", null, new Vector3(0, 1.5f, 0)).transform;
        screen.pressToKiss = Text("PressToKiss", "Click to kiss");
        screen.smoochText = Text("SmoochText", "Smooch!");
        screen.smoochText.AddComponent<SmoochText>();
        var hearts = Kit.Make("Hearts", null, new Vector3(0, 1.5f, 0));
        hearts.SetActive(false);
        screen.hearts = hearts.AddComponent<ParticleSystem>();

        var prefabs = Kit.Prefabs();
        var indicator = Kit.Make("Indicator", prefabs, Vector3.zero);
        indicator.AddComponent<Animation>();
        indicator.AddComponent<SelectionIndicator>().Set("_visualObject", Kit.Make("Visual", indicator.transform, Vector3.zero).transform)
            .Set("_disappearClip", new AnimationClip("disappear"));
        // This is the same mask as in the first chapter: layers 6 and 11.
        new GameObject("PlayerTargetSelector").AddComponent<PlayerTargetSelector>().Set("_layerMask", (LayerMask)((1 << 6) | (1 << 11)))
            .Set("_selectionIndicatorPrefab", indicator.GetComponent<SelectionIndicator>());
        // One effect instance serves both the grabber's onHitEffect and the spawner's hitEffect.
        var effect = Kit.Effect("HitEffect", prefabs);
        var anchor = Kit.Anchor("Anchor", prefabs);
        var grabber = Kit.Segment("GrabberSegment", prefabs, SegmentSize);
        grabber.gameObject.AddComponent<PoopGrabber>().Set("_grabMask", (LayerMask)(1 << 11)).Set("_poopAnchorPrefab", anchor)
            .Set("_stickSound", Kit.Bank("stick")).onHitEffect = effect;

        var kisser = Kit.Make("Kisser", null, new Vector3(3, 0.5f, 0)).AddComponent<PooperKisser>();
        var waist = Kit.Make("Waist", kisser.transform, new Vector3(3, 0.5f, 0)).AddComponent<Rigidbody>();
        waist.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
        // The waist box spans z -0.3 to 0.3, so the spawn point at z -0.4 sits 0.1 in front of its
        // camera-facing side, and the dummy another 0.1 further out.
        var hole = Kit.Make("SpawnPoint", waist.transform, new Vector3(3, 0.3f, -0.4f)).AddComponent<Rigidbody>();
        hole.isKinematic = true;
        var spawner = Kit.Make("Spawner", waist.transform, new Vector3(3, 0.5f, 0)).AddComponent<PoopSpawner>()
            .Set("_poopGrabberSegmentPrefab", grabber).Set("_poopSegmentPrefab", Kit.Segment("Segment", prefabs, SegmentSize))
            .Set("_butthole", hole).Set("_buttholeDummy", Kit.Make("SpawnDummy", hole.transform, new Vector3(3, 0.3f, -0.5f)).transform)
            .Set("_toIgnore", new List<Rigidbody> { waist }).Set("_collidersToIgnoreCollisions", waist.GetComponents<Collider>())
            .Set("_splurtEffect", Kit.Effect("Splurt", prefabs));
        spawner.hitEffect = effect;
        spawner.hitEffectSound = Kit.Bank("hit");
        spawner.hugeFartSound = Kit.Bank("hugeFart");
        kisser.Set("_poopSpawner", spawner).waist = waist;
        kisser.poopSound = Kit.Bank("poop");
    }

    private static Rigidbody Head(string name, float x)
    {
        var head = Kit.Make(name, null, new Vector3(x, 1.5f, 0)).AddComponent<Rigidbody>();
        // With no gravity, the heads hang at y 1.5 until something moves them.
        head.useGravity = false;
        head.gameObject.AddComponent<SphereCollider>().radius = 0.4f;
        head.gameObject.AddComponent<MeshRenderer>();
        return head;
    }

    private static GameObject Text(string name, string text)
    {
        var go = Kit.Make(name, null, new Vector3(0, 2.5f, 0));
        go.AddComponent<TextMeshProUGUI>().text = text;
        go.SetActive(false);
        return go;
    }
}
