/*
 * Toggles a performance mode that turns off Light components: a static flag, shared by every
 * instance and kept across scene loads, decides at each Start whether this object's light goes
 * off, and SetPerformance flips it and applies it to every active instance at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableLightForBetterPerformance : MonoBehaviour
{
    public static bool _requireBetterPerformance;

    [SerializeField] private Sprite _checkedIcon;
    [SerializeField] private Sprite _uncheckedIcon;
    [SerializeField] private Image _buttonImage;
    void Start()
    {
        if (_requireBetterPerformance)
        {
            DisableLight();
        }

        // The icon shows whether lights are on: unchecked while performance mode has them off.
        if (_buttonImage != null)
        {
            if (_requireBetterPerformance)
            {
                _buttonImage.sprite = _uncheckedIcon;
            }
            else
            {
                _buttonImage.sprite = _checkedIcon;
            }
        }
    }

    public void DisableLight()
    {
        if (GetComponent<Light>() != null)
        {
            GetComponent<Light>().enabled = false;
        }
    }
    
    public void EnableLight()
    {
        if (GetComponent<Light>() != null)
        {
            GetComponent<Light>().enabled = true;
        }
    }

    public void SetPerformance()
    {
        _requireBetterPerformance = !_requireBetterPerformance;

        if (_requireBetterPerformance)
        {
            if (_buttonImage != null)
            {
                _buttonImage.sprite = _uncheckedIcon;
            }

            // Only active instances are found; inactive ones are left as they were.
            var lightsToDisable = FindObjectsOfType<DisableLightForBetterPerformance>();
            foreach (var toDisable in lightsToDisable)
            {
                toDisable.DisableLight();
            }
        }
        else
        {
            if (_buttonImage != null)
            {
                _buttonImage.sprite = _checkedIcon;
            }

            // The same search re-enables lights, again only on active instances.
            var lightsToDisable = FindObjectsOfType<DisableLightForBetterPerformance>();
            foreach (var toDisable in lightsToDisable)
            {
                toDisable.EnableLight();
            }
        }
    }
}
