// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent), written from the game's calls (Button.onClick.AddListener) and the host's (Invoke).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // [Serializable] with its listener list in a serialized field, so a copied Button gets its own copy of the
    // list: listeners set up on a prefab carry over, and listeners added to a copy stay on that copy.
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            if (call != null) m_Calls.Add(call);
        }

        public void Invoke()
        {
            // A listener may add or remove listeners: run over the list as it was when the event fired.
            UnityAction[] calls = m_Calls.ToArray();
            for (int i = 0; i < calls.Length; i++) calls[i]();
        }
    }
}
