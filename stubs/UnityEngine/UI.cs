// A stand-in for the Unity engine: the UI components, the event system and the pointer handlers.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>
    /// Holds its value; the host calls what a scene binds to a change.
    /// </summary>
    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Keeps which object is selected.
    /// </summary>
    public class EventSystem : Behaviour
    {
        private GameObject _currentSelectedGameObject;

        public GameObject firstSelectedGameObject;

        /// <summary>
        /// The first enabled event system on an active object.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                foreach (var eventSystem in FindObjectsOfType<EventSystem>())
                {
                    if (eventSystem.enabled)
                    {
                        return eventSystem;
                    }
                }
                return null;
            }
        }

        public GameObject currentSelectedGameObject => _currentSelectedGameObject;

        public void SetSelectedGameObject(GameObject selected)
        {
            _currentSelectedGameObject = selected;
        }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
