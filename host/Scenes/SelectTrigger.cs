// The scene's event triggers: what runs when a UI element is selected (by the pointer or a pad) or deselected, as Unity's EventTrigger does.
using UnityEngine;
using UnityEngine.Events;

namespace Host
{
    public class SelectTrigger : MonoBehaviour
    {
        public UnityEvent onSelect = new UnityEvent(), onDeselect = new UnityEvent();

        void OnSelect() { onSelect.Invoke(); }

        void OnDeselect() { onDeselect.Invoke(); }
    }
}
