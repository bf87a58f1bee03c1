/*
 * Announces a newly unlocked decoration (type 0) or clothing item (type 1). When its button is
 * pressed, it opens the matching store tab focused on that item and closes itself and any open
 * levelShowPanel. show stores the ID and type that Click reads later, so show has to be called
 * before the button can act.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GetNewItemPanel : uiPanelBase {

	private Transform root;
	public Text itemText;
	public Transform getBtn;
	public Image itemIcon;

	private string itemid;
	private int itemtype;

	public override void Start () {
		base.Start ();

        
        root = transform.Find("root");
        root.DOScale (1, 0.5f).SetEase (Ease.OutBack);

		EventInterface.AddOnEvent (getBtn, Click);
	}

	public void show(string itemID,int type){
		itemid = itemID;
		itemtype = type;

		// Type 0 reads its name from the decoration table and sets no icon; only type 1 loads an
		// icon sprite.
		if (type == 0) {
			itemText.text = readdecorateItemData.itemDataList ["decorateItemID", itemID + string.Empty] [0].itemName;
		} else if (type == 1) {
			itemText.text = readItemData.itemDataList ["itemID", itemID + string.Empty] [0].itemName;
			itemIcon.sprite = Util.loadUISprite ("item/" + readItemData.itemDataList ["itemID", itemID + string.Empty] [0].iconID);
		}
	}

	void Click(Transform tr){
		audioManager.GetInstance ().PlayButtonClick ();
		if (tr == getBtn) {
			if (itemtype == 0) {
				GameManager.GetInstance ().showStore (storeShowEnum.decorate, null, () => {
					decorateManager.instance.showItem (itemid);
				});
			} else if (itemtype == 1) {
				GameManager.GetInstance ().showStore (storeShowEnum.clothes, null, () => {
					// The clothes store is asked to show the item 0.1 s after the store-open
					// callback, and itemid must parse as an integer here.
					timerManager.GetInstance().addTimer(0.1f, (int timerID, object userData) =>{
						clothesStore.instance.showItemByID (int.Parse (itemid));
					});
				});
			}

			Destroy (gameObject);

			// The null check covers the case where no level list panel is open.
			if (levelShowPanel.instance != null) {
				Destroy (levelShowPanel.instance.gameObject);
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
