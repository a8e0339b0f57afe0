using UnityEngine;

/// <summary>
/// A torch's icon in the HUD's torch group; ForestcampSpawner links it to its torch.
/// </summary>
public class Torch_GUI : MonoBehaviour
{
    public GameObject torch;
}
