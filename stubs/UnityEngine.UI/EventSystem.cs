// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (the UI selection), written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        // Enabled event systems in the order they were enabled; the first one is the current one.
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        [SerializeField] private GameObject m_FirstSelected;
        private GameObject m_CurrentSelected;
        private bool selecting;

        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => s == null);
                return systems.Count > 0 ? systems[0] : null;
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public GameObject firstSelectedGameObject
        {
            get { return m_FirstSelected; }
            set { m_FirstSelected = value; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selecting) return;
            selecting = true;
            // The old selection hears OnDeselect and the new one OnSelect, as Unity's select handlers do.
            if (m_CurrentSelected != null && m_CurrentSelected != selected) m_CurrentSelected.SendMessage("OnDeselect", SendMessageOptions.DontRequireReceiver);
            GameObject previous = m_CurrentSelected;
            m_CurrentSelected = selected;
            if (selected != null && selected != previous) selected.SendMessage("OnSelect", SendMessageOptions.DontRequireReceiver);
            selecting = false;
        }

        void OnEnable()
        {
            if (!systems.Contains(this)) systems.Add(this);
        }

        void OnDisable()
        {
            systems.Remove(this);
        }

        // Unity's input module selects the first selected object when it starts, unless something is selected already.
        void Start()
        {
            if (m_CurrentSelected == null && m_FirstSelected != null) SetSelectedGameObject(m_FirstSelected);
        }
    }
}
