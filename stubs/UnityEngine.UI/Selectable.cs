// Stand-in for Unity's UnityEngine.UI.Selectable (interactable, Select), written from the game's calls and the host's (IsInteractable).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // Makes this the current EventSystem's selection.
        public virtual void Select()
        {
            EventSystem es = EventSystem.current;
            if (es == null) return;
            es.SetSelectedGameObject(gameObject);
        }

        // Interactable itself and not under a CanvasGroup (on this object or a parent, up to one that
        // ignores its parent groups) that is not interactable.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            Transform t = transform;
            while (t != null)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.interactable) return false;
                    if (group.ignoreParentGroups) return true;
                }
                t = t.parent;
            }
            return true;
        }
    }
}
