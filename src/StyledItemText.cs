using UnityEngine.UI;

/// <summary>
/// A combo box item that shows its object as text.
/// </summary>
public class StyledItemText : StyledItem
{
    public Text text;

    public override void Populate(object o)
    {
        text.text = o.ToString();
    }
}
