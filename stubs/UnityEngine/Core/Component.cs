// Stand-in for Unity's Component, Behaviour and SendMessageOptions, written from the game's calls.

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, live, started;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        /// <summary>
        /// A plain string compare is done here, so a tag not defined in the project simply gives
        /// false, whereas Unity reports an error for it.
        /// </summary>
        public bool CompareTag(string tag) { return owner.tag == tag; }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }

        /// <summary>Whether Update-like messages reach this component.</summary>
        internal virtual bool IsEnabledForMessages { get { return true; } }

        /// <summary>Brings Awake/OnEnable/OnDisable in line with the object's state.</summary>
        internal void Refresh()
        {
            if (PlayerLoop.deferring || destroyed || owner == null) return;
            bool inScene = owner.InScene && owner.activeInHierarchy;
            if (inScene && !awoken)
            {
                awoken = true;
                Messages.Send(this, "Awake");
                if (destroyed || !owner.activeInHierarchy) return;
            }
            bool shouldLive = inScene && IsEnabledForMessages;
            if (shouldLive && !live)
            {
                live = true;
                Messages.Send(this, "OnEnable");
                if (!started) PlayerLoop.pendingStarts.Add(this);
            }
            else if (!shouldLive && live)
            {
                live = false;
                Messages.Send(this, "OnDisable");
            }
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { if (m_Enabled == value) return; m_Enabled = value; Refresh(); }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && owner.activeInHierarchy; } }

        internal override bool IsEnabledForMessages { get { return m_Enabled; } }
    }
}
