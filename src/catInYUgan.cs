/*
 * Copies the first body, eye and hand materials from the player's model (child 1) onto opCat, so
 * opCat matches the player's colouring. It then swaps the models through the base class and hides
 * the first child of every paopao entry.
 */
using UnityEngine;

public class catInYUgan : OPSetBase
{

    public Transform[] paopao;
    public override void CatInOP()
    {
        //把玩家的染色数据 复制给点猫
        baseModelChangeMatrail bm1 = opCat.GetComponent<baseModelChangeMatrail>();
        baseModelChangeMatrail bm2 = avatar.OBJ.transform.GetChild(1).GetComponent<baseModelChangeMatrail>();
        bm1.ChangeMaterial_body(bm2.body.GetComponent<SkinnedMeshRenderer>().materials[0]);
        bm1.ChangeMaterial_eye(bm2.eye.GetComponent<SkinnedMeshRenderer>().materials[0]);
        bm1.ChangeMaterial_hand(bm2.hand.GetComponent<SkinnedMeshRenderer>().materials[0]);


        base.CatInOP();
        foreach (Transform item in paopao)
        {
            Util.SetActive(item.GetChild(0), false);
        }

    }
}
