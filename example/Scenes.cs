using UnityEngine;

/// <summary>
/// The game's scenes in build order, each built in code as its scene file would hold it.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Menu", MenuScene.Build);
        Engine.RegisterScene("Chapter1", Chapter1Scene.Build);
        Engine.RegisterScene("Kiss", KissScene.Build);
        Engine.RegisterScene("TheEnd", TheEndScene.Build);
    }
}
