/*
 * Draws one level cell: up to two item rewards with counts, one icon-only reward, and a passed,
 * current or locked look based on the player's level. Reward views are children of itemshow after
 * the template at index 0. They are reused when present and cloned otherwise, so the scroll view
 * can rebind the same cell to any level. A click opens the level-up panel for the level last bound
 * by SetItem.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class levelItem : MonoBehaviour {

	Transform ok;
	Transform no;
	Transform cur;
	Transform itemshow;
	Transform itemProfb;

	Transform NO_bg;

	Text text;

	void Awake () {
		ok = transform.Find ("ok");
		no = transform.Find ("no");
		cur = transform.Find ("cur");
		itemshow = transform.Find ("itemshow");//显示物品的父对象
		// Child 0 is the template that reward slots are cloned from; SetItem starts hiding at
		// child 1, so the template itself is left alone.
		itemProfb = itemshow.GetChild(0);
		NO_bg = transform.Find ("bg1-NO");

		text = transform.Find ("Text").GetComponent <Text> ();

		Util.DoBtnAnim (transform, 0.15f, null);
		EventInterface.AddOnEvent (transform, Click,"ButtononClick");
	}

	int Cur_level;
	private void Click(Transform tr){
		Util.DoBtnAnim (tr, 0.15f, null);

		audioManager.GetInstance ().PlayButtonClick ();
		GameManager.GetInstance ().showlevelUpShowPanel (Cur_level);
	}

	public void SetItem(int level){
		// getInfo must return at least three entries: entries 0 and 1 are item rewards and entry 2
		// is the icon-only reward. Each is either the text "null" or "id|count".
		ArrayList items = readLevelData.getInfo (level);
		for (int i = 1; i < itemshow.childCount; i++) {//滚动复用时先藏起上一级的奖励
			itemshow.GetChild (i).gameObject.SetActive (false);
		}
		for (int i = 0; i < 2; i++) {
			string str = items [i].ToString ();
			if (str != "null") {
			
				string[] s = str.Split ('|');

				int item_id = int.Parse (s [0]);
				int item_count = int.Parse (s [1]);

				Transform item;

				// Slot i lives at child i+1. Slot 1 needs at least 3 children, so a cell holding
				// only the template and slot 0 clones a new one.
				if (itemshow.childCount >= i + 2) {
					item = itemshow.GetChild (i+1);
					item.gameObject.SetActive (true);
				} else {
					item = Instantiate (itemProfb);
					// SetParent with world position kept can change the clone's local scale, so
					// the template's scale is copied back.
					item.SetParent (itemshow);

					item.localScale = itemProfb.localScale;

					item.gameObject.SetActive (true);
				}

				item.Find ("Text").gameObject.SetActive (true);
				item.Find ("Text").GetComponent<Text> ().text = "X" + item_count;

				item = item.GetChild(0);
				item.GetComponent <Image> ().sprite = Util.loadUISprite ("item/" + readItemData.itemDataList ["itemID", item_id + string.Empty] [0].iconID);
			}
		}

		string str2 = items [2].ToString ();
		if (str2 != "null") {
			string[] s2 = str2.Split ('|');

			int item_id2 = int.Parse (s2 [0]);
			int item_count2 = int.Parse (s2 [1]);

			Transform item2;
			if (itemshow.childCount >= 4) {
				item2 = itemshow.GetChild (3);
				item2.gameObject.SetActive (true);
			} else {
				item2 = Instantiate (itemProfb);
				item2.SetParent (itemshow);

				item2.localScale = itemProfb.localScale;

				item2.gameObject.SetActive (true);
			}

			// The third reward hides its count text; its count picks the icon file instead, so a
			// count of 50 loads item/zsIcon/50.
			item2.Find ("Text").gameObject.SetActive (false);
			item2.Find ("Text").GetComponent<Text> ().text = string.Empty;

			item2 = item2.GetChild(0);
			item2.GetComponent <Image> ().sprite = Util.loadUISprite ("item/zsIcon/"+item_count2);
		}

		Cur_level = level;
		Avatar avatar = (Avatar)GameManager.entityManager.Player;
		text.text = level + string.Empty;
		// Levels below the player's show as passed; levels above show as locked with the NO
		// background; the player's own level shows as passed plus the current marker.
		if (level < avatar.level) {
			ok.gameObject.SetActive (true);
			no.gameObject.SetActive (false);
			NO_bg.gameObject.SetActive (false);
			cur.gameObject.SetActive (false);
		}else if(level > avatar.level){
			ok.gameObject.SetActive (false);
			no.gameObject.SetActive (true);
			NO_bg.gameObject.SetActive (true);
			cur.gameObject.SetActive (false);
		}else{
			ok.gameObject.SetActive (true);
			no.gameObject.SetActive (false);
			NO_bg.gameObject.SetActive (false);
			cur.gameObject.SetActive (true);
		}
	}

	void Update () {
	}
}
