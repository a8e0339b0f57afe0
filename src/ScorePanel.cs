using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the score screen: a label and its points.
/// </summary>
public class ScorePanel : MonoBehaviour
{
    public Text text, value;
}
