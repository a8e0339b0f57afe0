using UnityEngine;

/// <summary>
/// A combo box built from the parts of its StyledComboBoxPrefab.
/// </summary>
public class StyledComboBox : StyledItem
{
    public StyledComboBoxPrefab containerPrefab;

    /// <summary>
    /// Adds one item per object: a copy of the prefab's menuItem under its itemRoot, populated
    /// with that object.
    /// </summary>
    public void AddItems(params object[] list)
    {
        foreach (object o in list)
        {
            RectTransform item = Instantiate(containerPrefab.menuItem);
            item.SetParent(containerPrefab.itemRoot, false);
            StyledItem styled = item.GetComponent<StyledItem>();
            if (styled)
            {
                styled.Populate(o);
            }
        }
    }
}
