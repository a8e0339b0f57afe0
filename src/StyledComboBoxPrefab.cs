/*
 * Holds references to a combo box prefab's menu item, item root and item panel group.
 */
using UnityEngine;

public class StyledComboBoxPrefab : MonoBehaviour {

    public RectTransform menuItem;
    public RectTransform itemRoot;
    public CanvasGroup itemPanel;

}
