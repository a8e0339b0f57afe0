// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour, the base of the UI components, written from the game's calls.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
