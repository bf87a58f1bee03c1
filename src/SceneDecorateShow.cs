/*
 * On each enable, looks up the player's current choice for decorateID and shows exactly one entry
 * of items, hiding the others. With no saved choice, items[0] is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneDecorateShow : MonoBehaviour
{

    /// <summary>
    /// 改物体包含物件
    /// </summary>
    public Transform[] items;
    /// <summary>
    /// 装饰物的id
    /// </summary>
    public int decorateID;

    /// <summary>
    /// 当前展示  可用于判断
    /// </summary>
    private int curShow;

    private void OnEnable()
    {
        curShow = 0;
        CUR_SHOW_DEC tempCurShow = GetcurShow(decorateID);
        if (tempCurShow != null)
        {
            // The stored itemID is offset by decorateId, so the difference is the index into
            // items. For example, decorateId 100 and itemID 102 show items[2]. The result must be
            // a valid index into items.
            curShow = tempCurShow.itemID - tempCurShow.decorateId;
        }
        showScene(curShow);

    }
    public CUR_SHOW_DEC GetcurShow(int id)
    {
        // A linear search returns the first entry whose decorateId matches, or null when none
        // does.
        List<CUR_SHOW_DEC> curShows = ((Avatar)GameManager.entityManager.Player).CurShowDecorateItemList;
        foreach (CUR_SHOW_DEC item in curShows)
        {
            if (item.decorateId == id)
            {
                return item;
            }
        }
        return null;
    }


    public void showScene(int index)
    {
        heidAllShow();
        items[index].gameObject.SetActive(true);
    }
    /// <summary>
    /// Only objects that are currently active are switched off.
    /// </summary>
    void heidAllShow()
    {
        foreach (Transform item in items)
        {
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
            }
        }

    }
    // Update is called once per frame
    void Update()
    {

    }
}
