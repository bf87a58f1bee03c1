/*
 * A clickable room object. A click starts opName on the cat when the cat has no operation, and
 * lets an OPSetBase on the object take the cat in. It also opens panelPath under panelRoot,
 * charging oil first when oil is set.
 */
using UnityEngine;

/// <summary>
/// 房间里能点的东西（浴缸、床、洗手池、电视、微波炉、转盘……）：
/// 点一下让闲着的猫去做 opName 的事（物体上有 OPSetBase 时猫进去），并在 panelRoot 下打开 panelPath 的界面
/// </summary>
public class roomObject : MonoBehaviour
{
    public OPName opName;
    public string panelPath;
    //会隐藏 Canvas 的界面放在 Canvas-EffectUI/Root 下
    public string panelRoot = "Canvas";
    //要花的油（火箭），不够时打开 NeedOil
    public int oil;

    void OnMouseUp()
    {
        if (GameManager.isUIShow) return;
        AI aI = GameManager.entityManager.Player.OBJ.GetComponent<AI>();
        // While the cat is on 拉屎, the click does nothing at all.
        if (aI.curOPName == OPName.拉屎) return;
        if (opName != OPName.无 && aI.curOPName == OPName.无)
        {
            aI.ChangeOP(opName);
            // The opSet may be null, so only objects with an OPSetBase call CatInOP.
            aI.oPContral.opSet = GetComponent<OPSetBase>();
            if (aI.oPContral.opSet != null) aI.oPContral.opSet.CatInOP();
        }
        string path = panelPath;
        if (oil > 0)
        {
            // ishuojian is set on the first oil click and is never cleared here, so later oil
            // clicks open nothing.
            if (GameManager.instance.ishuojian) return;
            GameManager.instance.ishuojian = true;
            // If useOil reports too little oil, the NeedOil panel opens in place of panelPath.
            if (!((Avatar)GameManager.entityManager.Player).useOil(oil)) path = "panel/NeedOil";
        }
        if (!string.IsNullOrEmpty(path))
        {
            Util.Load(path, GameObject.Find(panelRoot).transform);
        }
    }
}
