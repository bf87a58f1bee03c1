/*
 * Adds a disabled _2dxFX_Shiny_Reflect to each object in its own hierarchy that has a
 * SpriteRenderer but no such component. When a shinyChange event names this shinyType, all added
 * components are switched on or off together. On Awake it registers for that event, fires
 * initShiny, and, if the player object exists and has any needs, calls sendShiny with the first
 * need and true.
 */
using UnityEngine;
using System.Collections.Generic;

public class shinyBase : MonoBehaviour
{

    /// <summary>
    /// 该组件商店独有的
    /// </summary>
    public ShinyType shinyType;//根据 effect type 来改变属性值

    private List<_2dxFX_Shiny_Reflect> allFX = new List<_2dxFX_Shiny_Reflect>();

    public void Awake()
    {
        Recursive(gameObject);
        KBEngine.Event.registerOut("shinyChange", this, "shinyChange");
        KBEngine.Event.fireOut("initShiny");


        if (GameManager.entityManager.Player.OBJ != null)
        {
            List<Needs> needList = GameManager.entityManager.Player.OBJ.GetComponent<AI>().allNeeds;
            if (needList.Count > 0)
            {
                GameManager.entityManager.Player.OBJ.GetComponent<AI>().sendShiny(needList[0], true);
            }
        }
    }

    public void shinyChange(ShinyType st, bool state)
    {
        if (shinyType == st)
        {
            foreach (_2dxFX_Shiny_Reflect item in allFX)
            {
                item.enabled = state;
            }
        }

    }
    //递归添加shiny组件
    private void Recursive(GameObject parentGameObject)
    {
        // Objects that already carry the component are not added to allFX, so shinyChange never
        // toggles them. The walk visits children depth-first.
        if (parentGameObject.GetComponent<SpriteRenderer>() != null && parentGameObject.GetComponent<_2dxFX_Shiny_Reflect>() == null)
        {
            _2dxFX_Shiny_Reflect temp = parentGameObject.gameObject.AddComponent<_2dxFX_Shiny_Reflect>();
            temp.enabled = false;
            allFX.Add(temp);
        }
        foreach (Transform item in parentGameObject.transform)
        {
            Recursive(item.gameObject);
        }
    }

    private void OnDestroy()
    {
        //取消监听
        KBEngine.Event.deregisterOut(this);
    }
}
