/*
 * Dresses the cat from the player's saved clothing list, once at Start and again whenever
 * UpDataClothes is called. It fills a slot array with defaults and replaces the body model at
 * child index 1 when the body item's modelID differs. It then sets the skin and eye materials and
 * rebuilds the glasses, hat and mustache slots under that body.
 */
using UnityEngine;

/// <summary>
/// 猫的服装和脏：第二个子物体是身体模型 modle/身体/modelID（按身体装备换），
/// 皮肤、眼睛换材质 modle/皮肤|眼睛/itemID，眼镜、头饰、胡子挂在模型下 modle/位置/itemID，脏了显示模型下的“脏”
/// </summary>
public class Clothes : MonoBehaviour
{
    void Start()
    {
        UpDataClothes();
    }

    /// <summary>
    /// 按存档的穿戴（位置 1身体 2皮肤 3眼镜 4头饰 5眼睛 6胡子）给猫换装
    /// </summary>
    public void UpDataClothes()
    {
        // Indexed by E_equipPos. An entry is the default used when no saved item has that
        // Position; a later saved item for the same Position overwrites an earlier one, and a
        // Position above 6 throws.
        int[] ids = { 0, 60000, 50000, 0, 0, 70000, 0 };
        foreach (CLOTHES item in ((Avatar)GameManager.entityManager.Player).CurShowClothesItemList)
        {
            ids[item.Position] = item.itemID;
        }
        GameObject bady = transform.GetChild(1).gameObject;
        string modelID = readItemData.itemDataList["itemID", ids[(int)E_equipPos.身体] + string.Empty][0].modelID + string.Empty;
        if (bady.name != modelID)
        {
            // Detaching first matters because Destroy is deferred to the end of the frame; without
            // it, GetChild(1) could still return the old body.
            bady.transform.SetParent(null);
            Destroy(bady);
            bady = Util.Load("modle/身体/" + modelID, transform);
            // The new body is appended last, and cycling the child at index 1 to the end brings it
            // back to index 1: [A, B, C, body] becomes [A, body, B, C].
            while (transform.GetChild(1) != bady.transform)
            {
                transform.GetChild(1).SetAsLastSibling();
            }
        }
        SetCatPiFu(bady, ids[(int)E_equipPos.皮肤]);
        SetGlasses(bady, ids[(int)E_equipPos.眼镜]);
        SetHats(bady, ids[(int)E_equipPos.头饰]);
        SetCatEye(bady, ids[(int)E_equipPos.眼睛]);
        SetMustache(bady, ids[(int)E_equipPos.胡子]);
        GetComponent<AnimationCtrl>().ReLoadComponent();
    }

    /// <summary>
    /// 衣柜里展示用的猫：当前模型的拷贝
    /// </summary>
    public GameObject GreateCat()
    {
        return Instantiate(transform.GetChild(1).gameObject);
    }

    public void SetCatPiFu(GameObject bady, int itemID)
    {
        Material material = Resources.Load<Material>("modle/皮肤/" + itemID);
        bady.GetComponent<baseModelChangeMatrail>().ChangeMaterial_body(material);
        bady.GetComponent<baseModelChangeMatrail>().ChangeMaterial_hand(material);
    }

    public void SetCatEye(GameObject bady, int itemID)
    {
        bady.GetComponent<baseModelChangeMatrail>().ChangeMaterial_eye(Resources.Load<Material>("modle/眼睛/" + itemID));
    }

    public void SetGlasses(GameObject bady, int itemID)
    {
        setPart(bady, "眼镜", itemID);
    }

    public void SetHats(GameObject bady, int itemID)
    {
        setPart(bady, "头饰", itemID);
    }

    public void SetMustache(GameObject bady, int itemID)
    {
        setPart(bady, "胡子", itemID);
    }

    /// <summary>
    /// 换模型下 pos 位置挂的饰品，0 为不戴
    /// </summary>
    void setPart(GameObject bady, string pos, int itemID)
    {
        Transform slot = bady.transform.Find(pos);
        foreach (Transform item in slot)
        {
            Destroy(item.gameObject);
        }
        if (itemID != 0)
        {
            Util.Load("modle/" + pos + "/" + itemID, slot);
        }
    }

    public void dirtyBody()
    {
        Util.SetActive(transform.GetChild(1).Find("脏"), true);
    }

    public void cleanBody()
    {
        cleanBody(transform.GetChild(1).gameObject);
    }

    /// <summary>
    /// 洗干净某个猫模型（也用于浴缸里的猫）
    /// </summary>
    public void cleanBody(GameObject bady)
    {
        Util.SetActive(bady.transform.Find("脏"), false);
    }
}
