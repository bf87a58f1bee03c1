using UnityEngine;

/// <summary>
/// 房间里能点的东西（浴缸、床、洗手池、电视、微波炉、转盘……）：
/// 点一下让闲着的猫去做 opName 的事，并打开 panelPath 的界面
/// </summary>
public class roomObject : MonoBehaviour
{
    public OPName opName;
    public string panelPath;

    void OnMouseUp()
    {
        if (GameManager.isUIShow) return;
        AI aI = GameManager.entityManager.Player.OBJ.GetComponent<AI>();
        if (aI.curOPName == OPName.拉屎) return;
        if (opName != OPName.无 && aI.curOPName == OPName.无)
        {
            aI.ChangeOP(opName);
        }
        if (!string.IsNullOrEmpty(panelPath))
        {
            Util.Load(panelPath, uiManager.instance.transform);
        }
    }
}
