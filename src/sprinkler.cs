/*
 * Makes a shower head draggable. Pressing runs the OnMouseDown coroutine, which follows the
 * pointer on the world plane z 10 and clamps the local position. During OPName.洗澡, with local x
 * between 3 and 4.2, a timer hides random paopao children and each full second in that zone calls
 * Over. Releasing stops the water, the effect and the loop sound and snaps the head back.
 * zaoPaoPao reaches Over through the static _sprinkler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class sprinkler : MonoBehaviour
{
    private Vector3 m_Offset;
    private Vector3 m_TargetScreenVec;

    private Vector3 oldPOs;
    private bool isWorking;
    private float workTime;


    private catProperity catProperity;
    public Transform shuiTr;
    public Transform effect;

    private AI aI;
    public Animator animationCtrl;

    public GameObject xizaoTr;
    public GameObject lizi;
    /// <summary>
    /// Id of the running clearPaoPao timer. 0 means none, so doXiPaoPao starts one only while this
    /// is 0.
    /// </summary>
    private int Xtimer;

    public catInYUgan _catInYUgan;

    public static sprinkler _sprinkler;

    private void Start()
    {
        _sprinkler = this;
        oldPOs = transform.localPosition;
    }

    private float onGroundZ = 10f;

    void OnMouseUp()
    {
        isWorking = false;
        workTime = 0;

        shuiTr.gameObject.SetActive(false);
        effect.gameObject.SetActive(false);
        lizi.gameObject.SetActive(true);


        transform.localPosition = oldPOs;
        if (Xtimer != 0)
        {
            timerManager.GetInstance().cancelTimer(Xtimer);
            Xtimer = 0;
            audioManager.GetInstance().StopLoopSoundEffect();
        }
        // The idle bath trigger fires only when no UI is open and the cat is still in OPName.洗澡.
        if (GameManager.isUIShow || aI.curOPName != OPName.洗澡) { return; }

        animationCtrl.SetTrigger("xizaoidle");
    }
	IEnumerator OnMouseDown()
    { 
        isWorking = true;
        workTime = 0;

        // aI and catProperity are fetched on the first press or the first Over, whichever comes
        // first, so both check for null.
        if (aI == null) {
            aI = GameManager.entityManager.Player.OBJ.GetComponent<AI>();
            catProperity = GameManager.entityManager.Player.OBJ.GetComponent<catProperity>();
        }
        if (aI.curOPName == OPName.洗澡)
        {
            shuiTr.gameObject.SetActive(true);
            effect.gameObject.SetActive(true);
            lizi.gameObject.SetActive(false);
            animationCtrl.SetTrigger("xizao");
        }

        m_TargetScreenVec = Camera.main.WorldToScreenPoint(transform.position);
        // The offset between the object and the pointer's world point at the same screen depth
        // keeps the grab point under the pointer while dragging.
        m_Offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_TargetScreenVec.z));

        while (Input.GetMouseButton(0))
        {
            if (transform.localPosition.x>3)
            {
                if (transform.localPosition.x<4.2f)
                {
                    if (aI.curOPName == OPName.洗澡)
                    {
                        doXiPaoPao();
                        workTime += Time.deltaTime;
                        // workTime grows only inside the zone and is not reset on leaving it. For
                        // example, 0.6 s, then out, then 0.4 s more reaches 1 and calls Over,
                        // after which it restarts from 0.
                        if (workTime >= 1)
                        {
                            workTime = 0;
                            Over();
                        }
                    }
                }
            }

            // z is pinned to 10 before reading the screen depth, so the pointer is projected onto
            // that plane, and pinned again after adding the offset.
            transform.position = new Vector3(transform.position.x, transform.position.y, onGroundZ);
            m_TargetScreenVec = Camera.main.WorldToScreenPoint(new Vector3(transform.position.x, transform.position.y, onGroundZ));
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_TargetScreenVec.z)) + m_Offset;
            transform.position = new Vector3(transform.position.x, transform.position.y, onGroundZ);

            // The clamps keep local x within 2.2 to 5 and local y within 2 to 3.2.
            if (transform.localPosition.x < 2.2f) {
                transform.localPosition = new Vector3(2.2f,transform.localPosition.y, transform.localPosition.z);
            }
            if (transform.localPosition.x > 5f) {
                transform.localPosition = new Vector3(5f, transform.localPosition.y, transform.localPosition.z);
            }
            if (transform.localPosition.y > 3.2f)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, 3.2f, transform.localPosition.z);
            }
            if (transform.localPosition.y < 2f )
            {
                transform.localPosition = new Vector3(transform.localPosition.x, 2f, transform.localPosition.z);
            }

            yield return new WaitForEndOfFrame();
        }
    }

    public void Over()
    {
        if (aI == null)
        {
            aI = GameManager.entityManager.Player.OBJ.GetComponent<AI>();
            catProperity = GameManager.entityManager.Player.OBJ.GetComponent<catProperity>();
        }
        // The key joins xizaoCountKey, a "|" and the integer stored under dayKey (0 if unset), so
        // the flag is stored per day value.
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.xizaoCountKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), 1);
        aI.transform.GetComponent<Clothes>().cleanBody(xizaoTr);
        catProperity.batheOver();

    }

    /// <summary>
    /// 把喷头洗到的泡泡清掉
    /// </summary>
    void doXiPaoPao()
    {
        if (Xtimer == 0)
        {
            // The timer id is kept in Xtimer. OnMouseUp cancels it and stops the looping sound
            // started here.
            Xtimer = timerManager.GetInstance().addTimer(0, 0.3f, (timerID, args) =>
            {
                clearPaoPao();
            });
            GameManager.GetInstance().PlayeAudioEffect("淋浴花洒", true);
        }
    }

    void clearPaoPao()
    {
        List<Transform> tr = new List<Transform>();
        for (int i = 0; i < _catInYUgan.paopao.Length; i++)
        {
            if (_catInYUgan.paopao[i].GetChild(0).gameObject.activeSelf)
            {
                tr.Add(_catInYUgan.paopao[i].GetChild(0));
            }
        }

        // With nothing left to hide the timer is cancelled, but Xtimer keeps its id, so no new
        // timer starts until OnMouseUp sets it to 0.
        if (tr.Count == 0)
        {
            timerManager.GetInstance().cancelTimer(Xtimer);
        }
        else
        {
            int index = Random.Range(0, tr.Count);
            Util.SetActive(tr[index], false);
        }
    }
}
