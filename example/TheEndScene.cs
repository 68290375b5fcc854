using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The end screen: thanks shown after a moment, and any input back to the menu.
/// </summary>
public static class TheEndScene
{
    public static void Build()
    {
        MenuScene.View(new Vector3(0, 1, -10));
        new GameObject("EventSystem").AddComponent<EventSystem>();
        MenuScene.Lamp();
        new GameObject("TheEndScreen").AddComponent<TheEndScreen>();
        var thanks = Kit.Make("ThanksText", null, Vector3.zero);
        thanks.AddComponent<TextMeshProUGUI>().text = "Thanks for playing";
        thanks.AddComponent<PingPongScale>();
        thanks.SetActive(false);
        new GameObject("AppearAfterTime").AddComponent<AppearAfterTime>().Set("time", 2f).Set("holder", thanks).Set("_makeSelected", true);
    }
}
