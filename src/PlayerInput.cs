/*
 * Each frame, polls the mouse and keyboard and writes the results into the shared PooperInput of
 * the Pooper on this GameObject. Pooper then reads those flags in its own LateUpdate and
 * FixedUpdate. The same poll also sets PlayerCling.ClingingOn, if that component is present, and
 * returns to the menu on Escape.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerInput : MonoBehaviour
{

    private Pooper _pooper;
    private PlayerCling _clinger;

    private void Awake()
    {
        // A Pooper is required, since every write goes through it. PlayerCling may be absent and
        // is checked before use.
        _pooper = GetComponent<Pooper>();
        _clinger = GetComponent<PlayerCling>();
    }

    private void Update()
    {
        GetInput();
    }

    private void GetInput()
    {
        // Each button yields three flags: held, pressed this frame and released this frame. The
        // edge flags are true for one rendered frame, so they are read in a per-frame callback
        // such as Pooper's LateUpdate.
        _pooper.PooperInput.wishPoop        = Mouse.current.leftButton.isPressed;
        _pooper.PooperInput.wishPoopDown    = Mouse.current.leftButton.wasPressedThisFrame;
        _pooper.PooperInput.wishPoopUp      = Mouse.current.leftButton.wasReleasedThisFrame;

        _pooper.PooperInput.wishSuckPoop      = Mouse.current.rightButton.isPressed;
        _pooper.PooperInput.wishSuckPoopDown  = Mouse.current.rightButton.wasPressedThisFrame;
        _pooper.PooperInput.wishSuckPoopUp    = Mouse.current.rightButton.wasReleasedThisFrame;

        // True on every frame both buttons are held, not only on the frame they first overlap.
        _pooper.PooperInput.wishPinchPoopDown  = Mouse.current.leftButton.isPressed && Mouse.current.rightButton.isPressed;

        _pooper.PooperInput.left    = Keyboard.current.aKey.isPressed || Keyboard.current.leftArrowKey.isPressed;
        _pooper.PooperInput.right   = Keyboard.current.dKey.isPressed || Keyboard.current.rightArrowKey.isPressed;
        _pooper.PooperInput.forward = Keyboard.current.wKey.isPressed || Keyboard.current.upArrowKey.isPressed;
        _pooper.PooperInput.back    = Keyboard.current.sKey.isPressed || Keyboard.current.downArrowKey.isPressed;

        // Space drives both wishFart and clinging.
        _pooper.PooperInput.wishFart = Keyboard.current.spaceKey.isPressed;

        if(_clinger != null)
        {
            // Numpad Enter also clings but does not set wishFart.
            _clinger.ClingingOn = Keyboard.current.spaceKey.isPressed || Keyboard.current.numpadEnterKey.isPressed;
        }

        if(Keyboard.current.escapeKey.wasPressedThisFrame)
        {
            // Escape is checked as an edge, so the menu call happens once per press.
            GameController.Instance.GoBackToMenu();
        }
    }
}
