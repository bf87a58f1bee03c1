/*
 * Recolours the cat by giving the body, eye and hand objects, which are set in the Inspector, one
 * material each; every one of them needs a SkinnedMeshRenderer.
 */
using UnityEngine;

/// <summary>
/// 猫模型的换色：身体、眼睛、手各自的材质
/// </summary>
public class baseModelChangeMatrail : MonoBehaviour
{
    public GameObject body;
    public GameObject eye;
    public GameObject hand;

    public void ChangeMaterial_body(Material material)
    {
        body.GetComponent<SkinnedMeshRenderer>().material = material;
    }

    public void ChangeMaterial_eye(Material material)
    {
        eye.GetComponent<SkinnedMeshRenderer>().material = material;
    }

    public void ChangeMaterial_hand(Material material)
    {
        hand.GetComponent<SkinnedMeshRenderer>().material = material;
    }
}
