/*
 * Shows a reward popup for a currency amount or a catalog item, and closes it on a button press.
 * show must run before Start, because show looks up root, and Start scales root up with an
 * overshoot ease and then animates the button.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GetItemPanel : uiPanelBase {

	private Transform root;
	public Text itemText;
	public Transform getBtn;
	public Image itemIcon;

	public override void Start () {
		base.Start ();

		root.DOScale (1, 0.5f).SetEase (Ease.OutBack).OnKill(()=>{
			Util.DoBtnAnim(getBtn,0.15f,null);
		});

		EventInterface.AddOnEvent (getBtn, Click);
	}

	public void show(string itemID,int count,int type){
		root = transform.Find ("root");
        
		// Types 0 and 1 put the count before a fixed label, hide the generic icon and reveal the
		// matching child icon under root.
		if (type == 0) {
			itemText.text = count + "金币";
			itemIcon.gameObject.SetActive(false);
			root.Find ("jb_item").gameObject.SetActive (true);
		} else if (type == 1) {
			itemText.text = count + "钻石";
			itemIcon.gameObject.SetActive(false);
			root.Find ("zs_item").gameObject.SetActive (true);
		} else if (type == 3) {
			// Type 3 looks the item up by its ID string and uses the first match's name, giving
			// text such as "name X2". The generic icon stays visible and gets that item's sprite.
			itemText.text = readItemData.itemDataList ["itemID", itemID + string.Empty] [0].itemName + " X" + count;

			itemIcon.sprite=Util.loadUISprite("item/" + readItemData.itemDataList["itemID", itemID + string.Empty][0].iconID);

		}
	}

	void Click(Transform tr){
		audioManager.GetInstance ().PlayButtonClick ();
		Destroy (gameObject);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
