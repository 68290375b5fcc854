/*
 * Logs a message each time the UI event system reports the pointer entering.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HoverButton : MonoBehaviour, IPointerEnterHandler {

    public void OnPointerEnter(PointerEventData eventData) {
        Debug.Log("Enter");
    }

    void Start() {
        
    }

    
    void Update() {
        
    }
}
