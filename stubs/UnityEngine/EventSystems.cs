// Stand-in for Unity's EventSystems pointer interfaces and UIBehaviour: Host.Click/Hover/Leave deliver the events, only what this project calls.
namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    /// <summary>Base of the UI components; adding one makes the object's transform a RectTransform.</summary>
    public abstract class UIBehaviour : MonoBehaviour { }
}
