using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The typed commands: wait, press, release, point, click, enter, exit, slide and show.
/// </summary>
public static class Host
{
    /// <summary>
    /// There are 60 steps per simulated second; "wait" turns seconds into frames with this value.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>
    /// What a scene binds to a UI object's click or a slider's change, as a scene file would.
    /// </summary>
    public static readonly Dictionary<GameObject, Action> Bindings = new Dictionary<GameObject, Action>();

    public static void Start()
    {
        Scenes.Register();
        Engine.LoadScene("Menu");
        Engine.RunFrame(FrameTime);
    }

    public static void Run(string line)
    {
        // Text after '#' is a comment. A null separator splits on any whitespace, so a blank or
        // comment-only line does nothing. A command missing its arguments throws
        // IndexOutOfRangeException.
        var words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "wait":
                // Seconds round to the nearest frame: 0.5 gives 30 frames, 0.005 gives 0. The loop
                // stops early once the game has quit.
                for (int frames = (int)Math.Round(Number(words[1]) / FrameTime); frames > 0 && !Engine.HasQuit; frames--)
                {
                    Engine.RunFrame(FrameTime);
                }
                break;
            case "press":
            case "release":
                var control = InputDevices.Find(words[1]);
                if (control == null)
                {
                    Engine.Print("no control " + words[1]);
                }
                else if (words[0] == "press")
                {
                    control.Press();
                }
                else
                {
                    control.Release();
                }
                break;
            case "point":
                InputDevices.MovePointer(Number(words[1]), Number(words[2]));
                break;
            case "click":
                // Only click runs the object's binding after its handlers; enter and exit just
                // send the event.
                Pointer(words[1], (IPointerClickHandler h, PointerEventData e) => h.OnPointerClick(e), true);
                break;
            case "enter":
                Pointer(words[1], (IPointerEnterHandler h, PointerEventData e) => h.OnPointerEnter(e), false);
                break;
            case "exit":
                Pointer(words[1], (IPointerExitHandler h, PointerEventData e) => h.OnPointerExit(e), false);
                break;
            case "slide":
                var slider = Find(words[1]);
                if (slider != null)
                {
                    slider.GetComponent<Slider>().value = Number(words[2]);
                    // The binding runs only after the new value has been set.
                    Bind(slider);
                }
                break;
            case "show":
                Show(words.Length > 1 ? words[1] : "");
                break;
            default:
                Engine.Print("unknown command " + words[0]);
                break;
        }
    }

    /// <summary>
    /// With the invariant culture, "0.5" parses the same under any system locale. A word that is
    /// not a number throws.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private static GameObject Find(string name)
    {
        // FindObjectsOfType returns only active objects, so children of inactive holders are
        // skipped. With duplicate names, the first one found wins.
        var found = UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name);
        if (found == null)
        {
            Engine.Print("no active object " + name);
        }
        return found == null ? null : found.gameObject;
    }

    private static void Pointer<T>(string name, Action<T, PointerEventData> send, bool bound)
    {
        var target = Find(name);
        if (target == null)
        {
            return;
        }
        foreach (var handler in target.GetComponents<T>())
        {
            // Each handler gets its own event data.
            send(handler, new PointerEventData(EventSystem.current));
        }
        if (bound)
        {
            Bind(target);
        }
    }

    private static void Bind(GameObject target)
    {
        if (Bindings.TryGetValue(target, out var action))
        {
            action();
        }
    }

    private static void Show(string text)
    {
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name.Contains(text)))
        {
            var path = t.name;
            // The path is built root first, for example Canvas/MainMenuHolder/PlayButton.
            for (var p = t.parent; p != null; p = p.parent)
            {
                path = p.name + "/" + path;
            }
            var types = t.GetComponents<Component>().Select(Describe);
            Engine.Print(path + " " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale + " [" + string.Join(", ", types) + "]");
        }
    }

    /// <summary>
    /// A component's type, with the state the screen would show: sprite and colour, text, value,
    /// a renderer's colour, a camera's field of view, a sound's pitch, and whether it is switched off.
    /// </summary>
    private static string Describe(Component c)
    {
        // Order matters. Image, Text and Slider come before the "off" case, so they show their
        // state even when switched off. Camera and AudioSource come after it, so a disabled one
        // prints only "off".
        switch (c)
        {
            case Image image:
                return "Image " + (image.sprite == null ? "none" : image.sprite.name) + " " + image.color;
            case TMPro.TextMeshProUGUI text:
                return "Text \"" + text.text + "\"";
            case Slider slider:
                return "Slider " + slider.value.ToString(CultureInfo.InvariantCulture);
            // A particle system counts as off when its emission is disabled, whether or not it is
            // playing.
            case ParticleSystem particles when !particles.emission.enabled:
            case Behaviour behaviour when !behaviour.enabled:
                return c.GetType().Name + " off";
            case Renderer renderer:
                // Renderers are not Behaviours, so their off state is added here instead.
                return c.GetType().Name + " " + renderer.material.color + (renderer.enabled ? "" : " off");
            case Camera camera:
                return "Camera fov " + camera.fieldOfView.ToString(CultureInfo.InvariantCulture);
            case AudioSource audio:
                return "AudioSource pitch " + audio.pitch.ToString(CultureInfo.InvariantCulture);
            default:
                return c.GetType().Name;
        }
    }
}
