/*
 * Controls the bed and sleep screen. Start copies the player model's body, eye and hand materials
 * onto this panel's model, wires the four buttons and sets the lights and animation from
 * avatar.sleeping. The quick-sleep button is shown only while avatar.sleep is below 40. The close
 * and open buttons switch lights, AI state, animation and avatar.sleeping together, and the panel
 * fires MEvent.到床上 on start and MEvent.下床 on destroy.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class selpPanel : uiPanelBase
{
    public Transform returnBtn;
    public Transform closeBtn;
    public Transform openBtn;
    public Transform lightTr;
    public Transform quickSleepBtn;

    AI aI;
    OPContral oPContral;
    Avatar avatar;
    public Animator animator;
    public baseModelChangeMatrail baseModelChangeMatrail;
    public GameObject deepSelpImage;
    public override void Start()
    {
        avatar = (Avatar)GameManager.entityManager.Player;
        this.aI = avatar.OBJ.gameObject.GetComponent<AI>();
        showUIHeidScene = true;
        this.oPContral = aI.transform.GetComponent<OPContral>();
        base.Start();


        // Depends on the player object's second child carrying baseModelChangeMatrail.
        baseModelChangeMatrail modelChangeMatrail = avatar.OBJ.transform.GetChild(1).GetComponent<baseModelChangeMatrail>();
        // Only the first material of each SkinnedMeshRenderer is copied.
        this.baseModelChangeMatrail.ChangeMaterial_body(modelChangeMatrail.body.GetComponent<SkinnedMeshRenderer>().materials[0]);
        this.baseModelChangeMatrail.ChangeMaterial_eye(modelChangeMatrail.eye.GetComponent<SkinnedMeshRenderer>().materials[0]);
        this.baseModelChangeMatrail.ChangeMaterial_hand(modelChangeMatrail.hand.GetComponent<SkinnedMeshRenderer>().materials[0]);

        EventInterface.AddOnEvent(returnBtn, Click);
        EventInterface.AddOnEvent(closeBtn, Click);
        EventInterface.AddOnEvent(openBtn, Click);
        EventInterface.AddOnEvent(quickSleepBtn, Click);

        // Restores the deep-sleep state when the panel reopens while the avatar is already
        // sleeping.
        if (avatar.sleeping)
        {
            closeBtn.gameObject.SetActive(false);
            openBtn.gameObject.SetActive(true);
            lightTr.gameObject.SetActive(true);
            animator.SetTrigger("seepDeep");
            deepSelpImage.SetActive(true);
        }
        else
        {
            animator.SetTrigger("seep");
            deepSelpImage.SetActive(false);
        }

        // Example: at sleep 39 the quick-sleep button shows and loops its animation; at 40 or
        // above it is hidden.
        if (avatar.sleep < 40)
        {
            quickSleepBtn.gameObject.SetActive(true);
            Util.DoBtnLoopAnim(quickSleepBtn, 0.15f);
        }
        else
        {
            quickSleepBtn.gameObject.SetActive(false);
        }
        TDGManager.GetInstance().AddEvent("睡觉次数");
        EventConfig.fireOut(MEvent.到床上);
    }

    public override void OnDestroy ()
    {
        base.OnDestroy();
        EventConfig.fireOut(MEvent.下床);
    }

    void Click(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        if (tr == returnBtn)
        {
            // If the AI is in OPName.沉睡 it keeps that state; otherwise it is returned to idle with
            // no operation.
            if (aI.curOPName != OPName.沉睡)
            {
                aI.changeMainState(MainState.Idel);
                aI.ChangeOP(OPName.无);
            }
            Map_xinshoucun_Manager.instance.initCatToOrige();
            GameObject.Destroy(gameObject);
        }
        else if (tr == closeBtn)
        {
            closeBtn.gameObject.SetActive(false);
            openBtn.gameObject.SetActive(true);
            lightTr.gameObject.SetActive(true);
            aI.ChangeOP(OPName.沉睡);
            animator.SetTrigger("seepDeep");
            deepSelpImage.SetActive(true);
            Map_xinshoucun_Manager.instance.CloseOpenLight(true);
            avatar.sleeping = true;

            EventConfig.fireOut(MEvent.关灯);
        }
        else if (tr == openBtn)
        {
            openBtn.gameObject.SetActive(false);
            closeBtn.gameObject.SetActive(true);
            lightTr.gameObject.SetActive(false);
            aI.ChangeOP(OPName.躺床上);
            animator.SetTrigger("seep");
            deepSelpImage.SetActive(false);
            Map_xinshoucun_Manager.instance.CloseOpenLight(false);
            avatar.sleeping = false;
        }
        else if (quickSleepBtn == tr)
        {
            // Costs 2 gems. On success it adds 100 sleep and resets the scene and needs; if the
            // avatar cannot pay, the gold store opens instead.
            if (avatar.useGem(2))
            {
                avatar.sleep += 100;
                avatar.sleeping = false;
                // Unity defers Destroy to the end of the frame, so the lines after it still run.
                GameObject.Destroy(gameObject);
                Map_xinshoucun_Manager.instance.getCurScene().CloseOpenLight(false);
                Map_xinshoucun_Manager.instance.getCurScene().changeScene(false);
                aI.initallValue();
				wantDoSomthing.instance.showNeed(Needs.无, true);
				ui_right.instance.Needs_changed(Needs.无);
			}
            else
            {
               GameManager.GetInstance().showStore(storeShowEnum.gold, null, null);
            }
        }
    }
}
