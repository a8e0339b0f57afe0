// Stand-in for Unity's UnityEngine.UI.InputField (text, ActivateInputField), written from the game's calls and the host's (EndEdit).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField] private string m_Text = "";
        // What the scene wires to the end of an edit (Unity's On End Edit in the inspector).
        [SerializeField] private UnityEvent m_OnEndEdit = new UnityEvent();
        private bool focused;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public UnityEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public bool isFocused
        {
            get { return focused; }
        }

        public void ActivateInputField()
        {
            focused = true;
        }

        // Host: the player finished typing (Enter or leaving the field): the field loses focus and its end-edit listeners run.
        public void EndEdit()
        {
            focused = false;
            m_OnEndEdit.Invoke();
        }
    }
}
