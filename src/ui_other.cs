/*
 * Drives the top-bar display: level, coin, gem and oil text plus an exp fill bar taken from the
 * player avatar. Handlers registered with KBEngine events receive the old value when a stat
 * changes; a drop in coin, gem or oil is reported to TDGManager.OnUse as the difference. Clicks on
 * the currency fields open the gold store, and the dirty and clean cat buttons call the Clothes
 * component.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ui_other : MonoBehaviour
{
	public Text levelText;
	public Text coinText;
	public Text gemText;
	public Text oilText;

	Avatar avatar;
	public Transform expTr;
	float max_expValue;
	public Transform addExp;
	public Transform dirtyCat;
	public Transform cleanCat;

	AI aI;

	void Start () 
	{
		EventInterface.AddOnEvent(coinText.transform.parent, click);
		EventInterface.AddOnEvent(gemText.transform.parent, click);
        EventInterface.AddOnEvent(dirtyCat, click);
        EventInterface.AddOnEvent(cleanCat, click);
		 avatar = (Avatar)GameManager.entityManager.Player ;
		if (avatar != null)
		{
			print(max_expValue*avatar.exp);
			print(avatar.getCru_Level_MaxExpValue());
			print(getCurExpValue());
		}
		// The third argument is the name of the method to call on this object, so renaming a
		// handler breaks its binding. OnDestroy deregisters all of them.
		KBEngine.Event.registerOut("Avatar_valueChange_coin", this, "coinChange");
		KBEngine.Event.registerOut("Avatar_valueChange_gem", this, "gemChange");
		KBEngine.Event.registerOut("Avatar_valueChange_oil", this, "oilChange");
		KBEngine.Event.registerOut("Avatar_valueChange_exp", this, "Avatar_valueChange_exp");
		KBEngine.Event.registerOut("Avatar_valueChange_level", this, "Avatar_valueChange_level");

		// Initial values are written only when a player avatar exists.
		if (avatar != null)
		{
            levelText.text =avatar.level + string.Empty;

            coinText.text = avatar.coin + string.Empty;
            gemText.text = avatar.gem + string.Empty;
            oilText.text = avatar.oil + string.Empty;
            expTr.GetComponent<Image>().fillAmount = getCurExpValue();
		}


	}

	void OnDestroy()
	{
		KBEngine.Event.deregisterOut(this);
	}

	void click(Transform tr)
	{
        // The AI component is looked up on first click, because avatar is set only in Start.
        if (aI == null)
        {
            aI = avatar.OBJ.GetComponent<AI>();
        }
        // Every click is ignored while the AI is in OPName.拉屎.
        if (aI.curOPName == OPName.拉屎)
        {
            return;
        }
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        if (tr == addExp)
		{
			avatar.exp += 10;
		}
		else if (tr == coinText.transform.parent || tr == gemText.transform.parent)
		{
            // The store does not open while the new-player tip flag is set.
            if (GameManager.GetInstance().isNewPlayerTip == true)
            {
                return;
            }
            Util.DoBtnAnim(tr, 0.15f);
            GameManager.GetInstance().showStore(storeShowEnum.gold, null, null);
        }
        else if (dirtyCat == tr)
        {
            avatar.OBJ.transform.GetComponent<Clothes>().dirtyBody();
        }
        else if (cleanCat == tr)
        {
            avatar.OBJ.transform.GetComponent<Clothes>().cleanBody();
        }
	}


	public void Avatar_valueChange_exp(int old)
	{
		expChange();
	}
	public void Avatar_valueChange_level(int old)
	{
		GameManager.GetInstance().showlevelUpPanel();
		levelChange();
	}

	float getCurExpValue()
	{
		// Fill fraction is the current exp divided by the current level's maximum exp.
		return avatar.exp / avatar.getCru_Level_MaxExpValue();
	}

	public void levelChange()
	{

		levelText.text = avatar.level + string.Empty;
	}

	public void coinChange(int old)
	{
		// Example: old 50 and new coin 30 reports a use of 20. Increases only update the text.
		if (old > avatar.coin)
		{
			TDGManager.GetInstance().OnUse("使用金币",old-avatar.coin);
		}
		coinText.text = avatar.coin + string.Empty;
	}

	public void gemChange(int old)
	{
		if (old> avatar.gem)
		{
			TDGManager.GetInstance().OnUse("使用宝石",old-avatar.gem);
		}

		gemText.text = avatar.gem + string.Empty;
	}


	public void oilChange(int old)
	{
        if (old > avatar.oil)
        {
            TDGManager.GetInstance().OnUse("使用燃油", old - avatar.oil);
        }
        oilText.text = avatar.oil + string.Empty;
	}


	public void expChange()
	{
		gemText.text = avatar.gem + string.Empty;

		// Animates the bar to the new fraction over 0.3 seconds instead of setting it at once as
		// Start does.
		expTr.GetComponent<Image>().DOFillAmount(getCurExpValue(), 0.3f);
	}
}
