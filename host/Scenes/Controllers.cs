// The animator controllers the scenes give their Animators, as the controller assets would.
using UnityEngine;

namespace Host
{
    static class Controllers
    {
        /// <summary>A menu panel: "Open" while IsOpen, else "Closed".</summary>
        public static readonly RuntimeAnimatorController Menu =
            new RuntimeAnimatorController("MenuController").AddLayer("Base Layer", "Closed").WhileBool("IsOpen", "Open");
    }
}
