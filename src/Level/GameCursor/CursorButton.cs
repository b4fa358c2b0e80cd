/*
 * Reports the pointer entering and leaving this UI element as cursor button events that carry the
 * element; CursorManager turns these into the active and normal cursors.
 */
using Belmera.Common.Events;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zenritix.Level.GameCursor
{
    public class CursorButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public void OnPointerEnter(PointerEventData eventData)
        {
            SceneSingleton<EventManager>.Instance.DispatchEvent(new CursorButtonEvent(CursorButtonEventType.MouseOver, this));
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            SceneSingleton<EventManager>.Instance.DispatchEvent(new CursorButtonEvent(CursorButtonEventType.MouseOut, this));
        }
    }
}
