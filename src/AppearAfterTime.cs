/*
 * Counts down in Update, then activates holder once and disables itself, optionally making holder
 * the selected UI object.
 */
using Framework;
using TMPro;
using UnityEngine;

public class AppearAfterTime : MonoBehaviour
{
    [SerializeField] private float time = 2f;
    [SerializeField] private GameObject holder;
    [SerializeField] private bool _makeSelected;

    void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            holder.SetActive(true);
            enabled = false;

            if (_makeSelected)
            {
                var eventSystem = FindObjectOfType<UnityEngine.EventSystems.EventSystem>();
                // Clearing first forces a fresh selection even if holder was already selected.
                eventSystem.SetSelectedGameObject(null);
                eventSystem.firstSelectedGameObject = holder;
                eventSystem.SetSelectedGameObject(holder);
            }
        }
    }
}
