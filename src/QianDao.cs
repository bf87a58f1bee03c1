/*
 * Runs a seven-slot daily check-in panel backed by PlayerPrefs. CCC compares the stored last
 * check-in date and slot with today to decide whether the streak continues or resets. It then
 * lights the matching button and slides the panel in. GetGoldBtn, GetGemBtn, GetItemBtn or
 * GetDaJiang record the pending reward and open the claim view. JieSuan, or ADJieSuan doubled
 * after a rewarded video, grants it, and NextYinGai advances the slot and saves today's date; the
 * panel stops appearing once 21 check-ins are counted.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class QianDao : MonoBehaviour
{
    public int qdType;//0 = null 1=gold 2= gem 3= item

    /// <summary>
    /// Amount granted for gold, gem and item rewards; GetItemBtn does not set it, so SetCount must
    /// supply the item quantity before settling.
    /// </summary>
    public int getCount;
    public int item;
    public Transform ggTr;
    //签到数组
    public Transform[] qdbtns;
    /// <summary>
    /// Set by the first instance whose Start runs; later instances leave it unchanged.
    /// </summary>
    public static QianDao instance;
    /// <summary>
    /// csd, csm and csy are captured by CCC and reused by NextYinGai when saving the check-in date;
    /// until CCC runs they stay 0.
    /// </summary>
    public int csd=0;//当前日期
    public int csm;
    public int csy;
    

    public Avatar avatar;
    public GameObject tx;
    public Image bg;
    public GameObject getRoot;
    /// <summary>
    /// Slot chosen by CCC; ShowGetBtn uses it to pick which reward child to reveal.
    /// </summary>
    public int getIndex;

    /// <summary>
    /// Set by GetDaJiang; while true, JieSuan and ADJieSuan grant the fixed bundle instead of the
    /// qdType reward.
    /// </summary>
    public bool isDaJiang;

    public GameObject huojianJiaoCheng;
    public bool jc1isok;
    public bool jc2isok;
    public GameObject gouwuchehongdiandian;

    public GameObject Tip;
    // Start is called before the first frame update
    void Start()
    {
        if (instance==null)
        {
            instance = this;
        }
        // Until passNewPlayer is non-zero the panel is never scheduled from Start; ShowPanel has
        // no such check.
        if(PlayerPrefs.GetInt("passNewPlayer")==0)
        {
            return;
        }
        if (PlayerPrefs.HasKey("qiandaoda"))
        {
            print("数据存在");
        }

        // CCC runs after a 0.1 s delay rather than inside Start.
        Invoke("CCC", 0.1f);
    }
    public void ShowPanel() {

        if (PlayerPrefs.HasKey("qiandaoda"))
        {
            print("数据存在");
        }

        Invoke("CCC", 0.1f);
    }
    void OnEnable()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void CCC()
    {
        print("数据存在");
        // qiandaozjd is the lifetime check-in count that NextYinGai increments; from 21 on the
        // panel stays hidden.
        if (PlayerPrefs.GetInt("qiandaozjd") >= 21)
        {
            return;
        }

        
        print(PlayerPrefs.GetInt("qiandaoda"));
        print(PlayerPrefs.GetInt("qiandaoday"));
        // qiandaoday holds the last check-in date, either as a bare day of month or as
        // year*10000+month*100+day; qiandaojd is the next slot, 0 to 6.
        int cdd = PlayerPrefs.GetInt("qiandaoday");
        int jd = PlayerPrefs.GetInt("qiandaojd");
        print(cdd);
        int maxd = 31;

        System.DateTime dt = new System.DateTime();
        dt = System.DateTime.Now;

        csd = dt.Day;
        csm = dt.Month;
        csy = dt.Year;
        System.DateTime yd = dt.AddDays(-1);//昨天，签到日存的是年月日，旧存档存的是几号

        print("数据存在");
        // Length of the previous month, needed to recognise a bare stored day such as 31 as
        // yesterday when today is the 1st; January wraps to 12.
        int pm = csm == 1 ? 12 : csm - 1;
        if (pm == 1 || pm == 3 || pm == 5 || pm == 7 || pm == 8 || pm == 10 || pm == 12)
        {
            maxd = 31;
        }
        else if (pm == 4 || pm == 6 || pm == 9 || pm == 11)
        {
            maxd = 30;
        }
        else if (pm == 2)
        {
            if (csy % 100 == 0 || csy % 4 == 0)
            {
                maxd = 29;
            }
            else
            {
                maxd = 28;
            }
        }
        // Skips everything when the stored value already equals today in either format, so the
        // panel does not reopen after today's claim.
        if (cdd != csd && cdd != csy * 10000 + csm * 100 + csd)
        {
            // && binds tighter than ||, so this reads (today is the 1st and the bare stored day is
            // the previous month's last) or (the stored full date is yesterday); either keeps the
            // streak slot.
            if (csd == 1 && cdd == maxd || cdd == yd.Year * 10000 + yd.Month * 100 + yd.Day)
            {
                UpdateQdBtn(jd);
                getIndex = jd;
                
            }
            else if ((csd - cdd) == 1)
            {
                // Bare-day format within one month: stored 14 with today 15 gives 1, so the streak
                // continues; a full-date value makes the difference large and negative and falls
                // through to the reset.
                UpdateQdBtn(jd);
                getIndex = jd;
            }
            else
            {
                // Any gap resets the streak to the first slot and saves that immediately.
                UpdateQdBtn(0);
                getIndex = 0;
                PlayerPrefs.SetInt("qiandaojd", 0);
            }
           
            // Fades the backdrop in and brings ggTr into view; Hide reverses both.
            bg.DOFade(0.5f, 0.5f);
            ggTr.DOLocalMoveY(0, 0.5f);
        }
    }

    /// <summary>
    /// The Get* methods only store the pending reward type and value; nothing is granted until
    /// JieSuan or ADJieSuan.
    /// </summary>
    public void GetGoldBtn(int count) {
      qdType = 1;
      getCount = count;
      ShowGetBtn();
    }
    public void GetGemBtn(int count)
    {
        qdType = 2;
        getCount = count;
        ShowGetBtn();
    }
    public void GetItemBtn(int itemID)
    {
        qdType = 3;
        item = itemID;
        ShowGetBtn();
    }
    public void SetCount(int c) {
        getCount = c;
    }

    /// <summary>
    /// Closes the claim view and slides the panel away; the effect spawns at the slot read from
    /// qiandaojd at call time, which is already the advanced slot when called after NextYinGai.
    /// </summary>
    public void Hide() {
        getRoot.SetActive(false);
        audioManager.GetInstance().PlaySoundEffect("music/eff/签到");
        GameObject g= GameObject.Instantiate(tx);
        g.transform.position = qdbtns[PlayerPrefs.GetInt("qiandaojd")].position;
        bg.DOFade(0,0.2f);
        ggTr.DOLocalMoveY(618, 0.5f);
    }
    void ShowGetBtn() {
        audioManager.GetInstance().PlaySoundEffect("music/eff/得到宝箱");
        GameObject g = GameObject.Instantiate(tx);
        // qdbtns must hold an entry for every slot NextYinGai can store, 0 to 6.
        g.transform.position = qdbtns[PlayerPrefs.GetInt("qiandaojd")].position;
        // Zero-duration tweens reset alpha and scale instantly before the view is shown.
        getRoot.GetComponent<Image>().DOFade(0.3f, 0);
        getRoot.transform.DOScale(1f, 0);
        // Reveals the reward child for getIndex under getRoot's second child; children revealed
        // earlier are not hidden here.
        getRoot.transform.GetChild(1).GetChild(getIndex).gameObject.SetActive(true);
        getRoot.SetActive(true);
    }
    /// <summary>
    /// Slots below index appear claimed, index is the only clickable slot, and slots above are
    /// greyed through the _BianHui shader property; index 2 gives claimed 0–1, active 2, greyed
    /// from 3.
    /// </summary>
    public void UpdateQdBtn(int index) {
        for (int i = 0; i < qdbtns.Length; i++)
        {
            if (i < index)
            {
                qdbtns[i].GetComponent<Button>().enabled = false;
                qdbtns[i].transform.GetChild(0).GetComponent<Image>().material.SetInt("_BianHui", 0);
                qdbtns[i].transform.GetChild(3).GetComponent<Image>().material.SetInt("_BianHui", 0);
                qdbtns[i].transform.GetChild(1).gameObject.SetActive(false);
                qdbtns[i].transform.GetChild(2).gameObject.SetActive(true);
            }
            else if (i == index)
            {
                qdbtns[i].GetComponent<Button>().enabled = true;
                qdbtns[i].transform.GetChild(0).GetComponent<Image>().material.SetInt("_BianHui",0);
                qdbtns[i].transform.GetChild(3).GetComponent<Image>().material.SetInt("_BianHui", 0);
                qdbtns[i].transform.GetChild(1).gameObject.SetActive(true);
                qdbtns[i].transform.GetChild(2).gameObject.SetActive(false);
            }
            else if (i > index)
            {
                qdbtns[i].GetComponent<Button>().enabled = false;
                qdbtns[i].transform.GetChild(0).GetComponent<Image>().material.SetInt("_BianHui", 1);
                qdbtns[i].transform.GetChild(3).GetComponent<Image>().material.SetInt("_BianHui", 1);
                qdbtns[i].transform.GetChild(1).gameObject.SetActive(true);
                qdbtns[i].transform.GetChild(2).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Advances the slot cyclically: 6 wraps to 0 because 6+1 is not below 7.
    /// </summary>
    public void NextYinGai() {
        int index = PlayerPrefs.GetInt("qiandaojd");
        if (index+1<7)
        {
            index++;
        }
        else
        {
            index = 0;
        }
        
        PlayerPrefs.SetInt("qiandaojd", index);
        // Records today in full-date format from the fields CCC captured, which lets the next CCC
        // recognise both today and, tomorrow, yesterday.
        PlayerPrefs.SetInt("qiandaoday", csy * 10000 + csm * 100 + csd);
        PlayerPrefs.SetInt("qiandaoda",233);
        print(PlayerPrefs.GetInt("qiandaoday"));

        int zjd = PlayerPrefs.GetInt("qiandaozjd");
        zjd++;
        // Increments the lifetime count that makes CCC stop at 21; Save flushes all keys together.
        PlayerPrefs.SetInt("qiandaozjd", zjd);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Grants the pending reward once, clears the pending state and advances the streak; unlike
    /// ADJieSuan it does not call Hide.
    /// </summary>
    public void JieSuan() {
        print("签到结算");
        if (avatar==null)
        {
            // Falls back to the entity manager's player on first use.
            avatar = (Avatar)GameManager.entityManager.Player;
        }
        if (isDaJiang)
        {
            avatar.AddGem(20);
            avatar.AddGolds(100);
            avatar.GetItenByID(10018,1);
            avatar.GetItenByID(10020, 1);
            avatar.GetItenByID(10007, 1);
            avatar.GetItenByID(10013, 2);
            avatar.GetItenByID(10029, 2);

        }
        else {
            switch (qdType)
            {
                case 0:
                    break;
                case 1:
                    avatar.AddGolds(getCount);
                    break;
                case 2:
                    avatar.AddGem(getCount);
                    break;
                case 3:
                    // Looks up the item entry by ID and passes it through Util.CopyOjbect before
                    // setting itemCount to getCount and granting it.
                    var ite = readItemData.itemDataList["itemID", item.ToString()][0];
                    ite = (itemData)Util.CopyOjbect(ite);
                    ite.itemCount = getCount;
                    avatar.GetItem(ite);
                    break;
                default:
                    break;
            }
        }
      
        // Clearing qdType and isDaJiang means a later settle without a new Get* call grants
        // nothing.
        qdType = 0;
        isDaJiang = false;
        NextYinGai();
    }

    public void ADJieSuan() {
        print("签到结算双倍");
        if (avatar == null)
        {
            avatar = (Avatar)GameManager.entityManager.Player;
        }
        // Only when a rewarded video is ready; otherwise nothing is granted, the streak does not
        // advance and the view stays open.
        if (GetInstance<ADManager>.Instance().RewardedVideoReady()) {
            // Everything below runs in the callback, so the doubled reward, the advance and Hide
            // all wait until ADManager invokes it.
            GetInstance<ADManager>.Instance().PlayRewardedVideo(() => {
                if (isDaJiang)
                {
                    avatar.AddGem(40);
                    avatar.AddGolds(200);
                    avatar.GetItenByID(10018, 2);
                    avatar.GetItenByID(10020, 2);
                    avatar.GetItenByID(10007, 2);
                    avatar.GetItenByID(10013, 4);
                    avatar.GetItenByID(10029, 4);
                }
                else
                {
                    switch (qdType)
                    {
                        case 0:
                            break;
                        case 1:
                            avatar.AddGolds(getCount * 2);
                            break;
                        case 2:
                            avatar.AddGem(getCount * 2);
                            break;
                        case 3:
                            var ite = readItemData.itemDataList["itemID", item.ToString()][0];
                            ite = (itemData)Util.CopyOjbect(ite);
                            ite.itemCount = getCount * 2;
                            avatar.GetItem(ite);
                            break;
                        default:
                            break;
                    }
                }
                qdType = 0;
                isDaJiang = false;
                NextYinGai();
                Hide();
            });
        }
        else {
            return;        
        }

    }

    /// <summary>
    /// The grand prize still uses getIndex from CCC to choose which reward child ShowGetBtn
    /// reveals.
    /// </summary>
    public void GetDaJiang() {
        isDaJiang = true;
        ShowGetBtn();
    }

    public void ShowGouWuCheHongDianDian() {
        gouwuchehongdiandian.SetActive(true);
    }
    public void HideGouWuCheHongDianDian()
    {
        gouwuchehongdiandian.SetActive(false);
    }

    public void TipHide() {
        Tip.gameObject.SetActive(false);
    }
}
