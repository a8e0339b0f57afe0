// Stand-in for Unity's UnityEngine.UI.InputField (text, ActivateInputField), written from the game's calls and the host's (EndEdit).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField] private string m_Text = "";
        // What the scene wires to the end of an edit (Unity's On End Edit in the inspector).
        [SerializeField] private UnityEvent m_OnEndEdit = new UnityEvent();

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

        // Headless, there is no caret to focus: typing comes from the host.
        public void ActivateInputField()
        {
        }

        // Host: the player finished typing (Enter or leaving the field): its end-edit listeners run.
        public void EndEdit()
        {
            m_OnEndEdit.Invoke();
        }
    }
}
