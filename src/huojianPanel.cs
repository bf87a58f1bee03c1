/*
 * Runs the rocket chest screen. The player picks a chest, a rocket flight plays, and then cards
 * flip one at a time to pay out an item, optional coins and gems, and a furniture or accessory
 * piece. Start loads three tab-separated tables from Resources and locks chest tiers by player
 * level. GoBox starts the flight and blocks further picks through isGo. HuoJianBack ends the
 * flight and shows the tier's chest panel. GetHide opens the first card, then OnKP and OnKP1
 * alternate through the rest using the shared kpIndex, until GoHome fades out and destroys the
 * panel.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class huojianPanel : MonoBehaviour
{
    public GameObject timeGo;

    /// <summary>
    /// True while a flight runs. GoBox ignores picks until HuoJianBack clears it.
    /// </summary>
    public bool isGo;
    public int boxIndex;
    /// <summary>
    /// Number of cards opened so far. GetBoxInit resets it to 0.
    /// </summary>
    public int kpIndex;

    public string[] pipiboxlist;

    public GameObject hjgo;//火箭    

    public Transform huojian;
    public GameObject[] huojianPaths;//火箭路径；

    public GameObject[] boxs;
    public GameObject getboxRoot;
    public GameObject boxPanel;
    public GameObject getPanel;

    public Image coinImage;
    public Image gemImage;

    public GameObject suo2;
    public GameObject suo3;
    public GameObject suo4;

    /// <summary>
    /// Number of cards for the current chest, 2 to 4, set by GetBoxItemCount when a chest is
    /// picked.
    /// </summary>
    public int getItemCount = 3;

    private Avatar avatar;
    public GameObject kptx;

    //第几个宝箱类型解锁等级;
    private int baoxiang2jiesuoLevel = 8;
    private int baoxiang3jiesuoLevel = 15;
    private int baoxiang4jiesuoLevel = 30;

    public Image tuichumask;
    public string[] jiajiinfos;
    public string[] shipininfos;
    //饰品装扮，,家具
    void Start()
    {
        avatar = (Avatar)GameManager.entityManager.Player;

        if(timeGo == null) {
            // GoHome destroys this object on exit.
            timeGo = new GameObject();
        }

        TextAsset boxTx = Resources.Load<TextAsset>("Data/pipiboxlist");
        string csv = boxTx.text;

        // A chest id n reads row n+1, and random picks start at row 1, so row 0 is never used as
        // data.
        pipiboxlist = csv.Split('\n');

        TextAsset sp = Resources.Load<TextAsset>("Data/饰品抽奖");
        string spcsv = sp.text;
        shipininfos = spcsv.Split('\n');
        TextAsset jj = Resources.Load<TextAsset>("Data/家具抽奖");
        string jjcsv = jj.text;
        jiajiinfos = jjcsv.Split('\n');


        GetBoxInit();

        CheckBaoXiangSuo();
    }
    private void OnEnable() {
        audioManager.GetInstance().PlaySoundEffect("music/eff/升空");
    }
    private void CheckBaoXiangSuo()
    {
        // Tiers unlock at levels 8, 15 and 30, and each tier shows three chests. Chests 0 to 2 are
        // not touched here. A level 15 player sees tiers 2 and 3 while tier 4 stays locked.
        int playerLevel = avatar.level;

        // 宝箱2、3和4的解锁条件

        if(playerLevel >= baoxiang2jiesuoLevel)
        {
            suo2.SetActive(false);
            boxs[3].SetActive(true);
            boxs[4].SetActive(true);
            boxs[5].SetActive(true);
        } else
        {
            suo2.SetActive(true);
            boxs[3].SetActive(false);
            boxs[4].SetActive(false);
            boxs[5].SetActive(false);
        }

        if(playerLevel >= baoxiang3jiesuoLevel)
        {
            suo3.SetActive(false);
            boxs[6].SetActive(true);
            boxs[7].SetActive(true);
            boxs[8].SetActive(true);
        } else
        {
            suo3.SetActive(true);
            boxs[6].SetActive(false);
            boxs[7].SetActive(false);
            boxs[8].SetActive(false);
        }
        if (playerLevel >= baoxiang4jiesuoLevel)
        {
            suo4.SetActive(false);
            boxs[9].SetActive(true);
            boxs[10].SetActive(true);
            boxs[11].SetActive(true);
        }
        else
        {
            suo4.SetActive(true);
            boxs[9].SetActive(false);
            boxs[10].SetActive(false);
            boxs[11].SetActive(false);
        }
    }

    public void HuoJianRC()//火箭-120入仓
    {
        huojian.DOLocalMoveY(-120, 0.5f);
    }


    public void GoBox(int id)//点击宝箱
    {
        // The daily rocket task flag is written before the isGo check, so any click counts, even
        // one during a flight.
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.huojianKey+"|"+PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), 1);
        if (isGo)
        {
            return;
        }

        TDGManager.GetInstance().AddEvent("火箭宝箱点击次数");

        boxIndex = id;
        isGo = true;
        // The count is fixed at pick time. It drives both the card layout and when the reveal loop
        // ends.
        getItemCount = GetBoxItemCount(boxIndex);
        boxs[id].transform.DOScale(0.5f, 0.1f);
        BoxHide(id);
        // A copy of the chest's path object is flown so the template stays untouched. HuoJianBack
        // destroys the copy.
        hjgo = Instantiate(huojianPaths[id], huojianPaths[id].transform.parent);
        hjgo.SetActive(true);
        huojian.gameObject.SetActive(false);

    }

    //获得掉落
    public int GetCoin(int id)
    {
        string[] strs = pipiboxlist[id + 1].Split('\t');
        int coin = int.Parse(strs[1]);

        // Multiplies the base by a float in [1,2] and truncates, so base 10 gives 10 to 20. A base
        // of 0 always gives 0, which GetBoxItemCount and OnKP1 rely on.
        return (int)(coin * UnityEngine.Random.Range(1.0f, 2.0f));

    }
    public int GetGem(int id)
    {
        string[] strs = pipiboxlist[id + 1].Split('\t');
        int gem = int.Parse(strs[2]);

        return (int)(gem * UnityEngine.Random.Range(1.0f, 2.0f));
    }
    public int GetItem(int id)//通用物品id 没有选装备的物品选一个
    {
        // Picks one of columns 3 to 7, since the int upper bound of Range is exclusive.
        int column = UnityEngine.Random.Range(3, 8);
        string[] strs = pipiboxlist[id + 1].Split('\t');
        return int.Parse(strs[column]);
    }

    public int GetBoxItemCount(int id)
    {
        // The item and decoration cards always count. Coin and gem cards count only when their
        // base is positive, so coin base 5 with gem base 0 gives 3.
        int count = 2;
        if (GetCoin(id) > 0)
        {
            count += 1;
        }
        if (GetGem(id) > 0)
        {
            count += 1;
        }
        return count;
    }
    public void HuoJianBack()//飞机动画执行完
    {
        Destroy(hjgo);
        // Clearing isGo lets the next chest be picked.
        isGo = false;
        huojian.gameObject.SetActive(false);
        GetBox(); 

        BoxShow();

    }
    public void BoxShow()
    {
        audioManager.GetInstance().PlaySoundEffect("music/eff/进入宝箱");
        for (int i = 0; i < boxs.Length; i++)
        {
            boxs[i].transform.DOScale(0.4f, 0.1f);
        }
        boxPanel.transform.GetChild(1).gameObject.SetActive(false);
        boxPanel.transform.GetChild(2).gameObject.SetActive(false);
        boxPanel.transform.GetChild(3).gameObject.SetActive(false);
        boxPanel.transform.GetChild(4).gameObject.SetActive(false);
        // Chest indices map to panel children in groups of three: 0 to 2 go to child 1, 3 to 5 to
        // child 2, and so on up to 11 and child 4.
        if (boxIndex == 0 || boxIndex == 1 || boxIndex == 2)
        {

            boxPanel.transform.GetChild(1).gameObject.SetActive(true);
        }
        else if (boxIndex == 3 || boxIndex == 4 || boxIndex == 5)
        {
            boxPanel.transform.GetChild(2).gameObject.SetActive(true);
        }
        else if (boxIndex == 6 || boxIndex == 7 || boxIndex == 8)
        {
            boxPanel.transform.GetChild(3).gameObject.SetActive(true);
        }
        else if (boxIndex == 9 || boxIndex == 10 || boxIndex == 11)
        {

            boxPanel.transform.GetChild(4).gameObject.SetActive(true);
        }
    }

    public void BoxHide(int id)
    {
        for (int i = 0; i < boxs.Length; i++)
        {
            if (i != id)
            {
                boxs[i].transform.DOScale(0f, 0.1f);
            }
        }
    }

    public void GetBox()
    {
        getboxRoot.SetActive(true);
        boxPanel.SetActive(true);
        getPanel.SetActive(false);
    }
    public void GetHide()
    {
        boxPanel.SetActive(false);
        getPanel.SetActive(true);
        // Shows children 1 through getItemCount. Child 0 is left as it is.
        if (getItemCount == 2)
        {
            getPanel.transform.GetChild(1).gameObject.SetActive(true);
            getPanel.transform.GetChild(2).gameObject.SetActive(true);
        }
        else if (getItemCount == 3)
        {
            getPanel.transform.GetChild(1).gameObject.SetActive(true);
            getPanel.transform.GetChild(2).gameObject.SetActive(true);
            getPanel.transform.GetChild(3).gameObject.SetActive(true);
        }
        else if (getItemCount == 4)
        {
            getPanel.transform.GetChild(1).gameObject.SetActive(true);
            getPanel.transform.GetChild(2).gameObject.SetActive(true);
            getPanel.transform.GetChild(3).gameObject.SetActive(true);
            getPanel.transform.GetChild(4).gameObject.SetActive(true);
        }
        // The highest-numbered card opens first, and OnKP walks down from there.
        OnKP1(getPanel.transform.GetChild(getItemCount));
    }
    private void GetBoxInit()
    {
        boxPanel.SetActive(false);
        getPanel.SetActive(false);
        kpIndex = 0;
        // Resets the four card slots: back image on, both faces hidden, rotation cleared and the
        // slot hidden.
        for (int i = 1; i < 5; i++)
        {
            getPanel.transform.GetChild(i).GetComponent<Image>().enabled = true;
            getPanel.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            getPanel.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
            getPanel.transform.GetChild(i).DORotate(new Vector3(0, 0, 0), 0);
            getPanel.transform.GetChild(i).gameObject.SetActive(false);
        }
    }
    private void OnKP1(Transform tr)
    {
        audioManager.GetInstance().PlaySoundEffect("music/eff/打开宝箱");
        kpIndex++;
        int id = 0;
        int diam = 0;
        int gold = 0;
        // Disabling the card's button stops a second click until the flip finishes.
        tr.GetChild(1).GetComponent<Button>().enabled = false;//开盒子按钮
        // Steps past absent card types. With coin base 0 and a positive gem base, kpIndex 2
        // becomes 3 (gems) and kpIndex 3 becomes 4 (decoration). With both bases 0, kpIndex 2
        // becomes 4.
        int kp = kpIndex;//没有金币或宝石的卡跳过
        if (kp >= 2 && GetCoin(boxIndex) == 0) kp++;
        if (kp >= 3 && GetGem(boxIndex) == 0) kp++;
        switch (kp)
        {
            case 1://宝箱1
                // The reward is granted here, before the flip animation plays.
                id = GetItem(boxIndex);
                tr.GetChild(1).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("item/"+ id);
                tr.GetChild(1).GetChild(1).gameObject.SetActive(false);
                avatar.GetItenByID(id,1);
                break;
            case 2://宝箱2
                tr.GetChild(1).GetChild(0).GetComponent<Image>().sprite = coinImage.sprite;
                tr.GetChild(1).GetChild(1).gameObject.SetActive(true);
                gold = GetCoin(boxIndex);
                tr.GetChild(1).GetChild(1).GetComponent<Text>().text = gold.ToString();
                avatar.AddGolds(gold);
                break;
            case 3://宝箱3
                tr.GetChild(1).GetChild(0).GetComponent<Image>().sprite = gemImage.sprite;
                tr.GetChild(1).GetChild(1).gameObject.SetActive(true);
                diam = GetGem(boxIndex);
                tr.GetChild(1).GetChild(1).GetComponent<Text>().text = diam.ToString();
                avatar.AddGem(diam);
                break;
            case 4://宝箱4
                tr.GetChild(1).GetChild(1).gameObject.SetActive(true);
                // Range(0,10) gives 0 to 9, so an accessory row is picked one time in ten.
                // Otherwise a furniture row is picked.
                int dec = UnityEngine.Random.Range(0, 10);
                if(dec == 9) {
                    string[] strs = shipininfos[UnityEngine.Random.Range(1,shipininfos.Length)].Split('\t');
                    List<int> buyCloList = MeiRiTaskManager.instance.avatar.buyClothesItemList;
                    // A duplicate accessory is paid as 30 gems, and a duplicate furniture piece as
                    // 15.
                    if (buyCloList.Contains(int.Parse(strs[0]))) {
                        print(2);
                        tr.GetChild(1).Find("重复2").gameObject.SetActive(true);
                        avatar.AddGem(30);
                    } else {
                        MeiRiTaskManager.instance.avatar.buyClothesItemList.Add(int.Parse(strs[0]));
                    }
                    tr.GetChild(1).Find("item").GetComponent<Image>().sprite = Resources.Load<Sprite>("item/sele/" + strs[0]);
                    tr.GetChild(1).Find("Text").GetComponent<Text>().text = strs[1];
                    tr.GetChild(1).Find("获得").GetComponent<Text>().text = string.Empty;
                } else {
                    string[] strs = jiajiinfos[UnityEngine.Random.Range(1,jiajiinfos.Length)].Split('\t');
                    List<int> buyDecorateList = MeiRiTaskManager.instance.avatar.buyDecorateItemList;
                    if (buyDecorateList.Contains(int.Parse(strs[0]))) {
                        print(2);
                        tr.GetChild(1).Find("重复1").gameObject.SetActive(true);
                        avatar.AddGem(15);
                    } else {
                        MeiRiTaskManager.instance.avatar.buyDecorateItemList.Add(int.Parse(strs[0]));
                        // New furniture is flagged under the prefix MeiRiTaskManager uses, and the
                        // cart badge is refreshed.
                        PlayerPrefs.SetInt(MeiRiTaskManager.instance.newjiajukey + strs[2], 1);
                        QianDao.instance.ShowGouWuCheHongDianDian();
                    }
                    // Parsing normalizes the id, so "012" loads item/zs/12.
                    string csv = int.Parse(strs[2]).ToString();
                    tr.GetChild(1).Find("item").GetComponent<Image>().sprite = Resources.Load<Sprite>("item/zs/" + csv);
                    tr.GetChild(1).Find("Text").GetComponent<Text>().text = strs[1];
                    tr.GetChild(1).Find("获得").GetComponent<Text>().text = strs[3] + "装扮";
                }
                break;
        }



        // The card slides to center, grows, and turns edge-on at 90 degrees. While it is unseen,
        // the back image is swapped for the face, and then it turns back. The final 0.1 s rotation
        // to the same angle only delays re-enabling the button.
        tr.DOLocalMoveX(0, 0.3f).OnComplete(() =>
        {
            tr.DOScale(1.2f, 0.2f).OnComplete(() =>
            {
                tr.DORotate(new Vector3(0, 90, 0), 0.1f).OnComplete(() =>
                {
                    Instantiate(kptx, tr);
                    tr.GetComponent<Image>().enabled = false;
                    tr.GetChild(1).gameObject.SetActive(true);
                    tr.DORotate(new Vector3(0, 0, 0), 0.3f).OnComplete(() =>
                    {
                        tr.DORotate(new Vector3(0, 0, 0), 0.1f).OnComplete(() =>
                        {
                            tr.GetChild(1).GetComponent<Button>().enabled = true;
                        });
                    });
                });
            });
        });
    }

    public void OnKP(Transform tr)//点击落下
    {
        // Blocks repeat clicks during the dismiss tween.
        tr.GetChild(1).GetComponent<Button>().enabled = false;
        tr.DOScale(1.4f, 0.3f).OnComplete(() =>
        {
            tr.GetComponent<CanvasGroup>().DOFade(0, 0.3f).OnComplete(() =>
            {
                // After the last card the screen exits. Otherwise the next lower child opens: with
                // 4 cards, kpIndex values 1 to 3 open children 3, 2 and 1 in turn, and kpIndex 4
                // calls GoHome.
                if (kpIndex >= getItemCount)
                {
                    GoHome();
                }
                else
                {
                    OnKP1(getPanel.transform.GetChild(getItemCount - kpIndex));
                }
                // The card is hidden only after the next one has started.
                tr.gameObject.SetActive(false);
            });
        });
    }

    public void BackBtn()//返回按钮
    {
        huojian.gameObject.SetActive(true);
        // Restores the rocket and the card slots so another chest can be picked.
        GetBoxInit();
        getboxRoot.SetActive(false);
    }

    public void GoHome()//点击返回家园，或者完成
    {
        if(timeGo != null) {
            Destroy(timeGo);
        }
        tuichumask.gameObject.SetActive(true);
        // Clearing ishuojian and destroying the panel both wait for the 1 s mask fade to complete.
        tuichumask.DOFade(0, 1f).OnComplete(() => {
            GameManager.instance.ishuojian = false;
            print("GoHome");
            Destroy(this.gameObject);
        });
    }
}
