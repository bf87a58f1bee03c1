/*
 * Shop and bag page for food items. Awake slides the panel into place, then the bag, before
 * unmasking it, and the arrow buttons flip between the pages in allPages. A purchase goes through
 * useGoldOrGem, which charges the player's Avatar; then a copy of the item icon flies into bagRoot
 * and the item is handed to the Avatar. adGetItem does the same without charging, and the static
 * instance lets other code reach the live panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class foodpart : MonoBehaviour
{
	public static foodpart instance;
	public Transform bag;
	public Transform mask;
	public Transform bagRoot;
	public Transform Clone;
	public RectTransform content;
	public Image GoldIcon, GemIcon;
	public GridLayoutGroup gridLayoutGroup;
	public Avatar avatar;

	private float content_oldX;
	private E_itemType showItemType;
	public void SetItemType(E_itemType _showItemType)
	{
		this.showItemType = _showItemType;
	}

	/// <summary>
	/// 显示食物切换
	/// </summary>
	public Transform[] allPages;
	public Transform r_btn, l_btn;
	private int cur_showPage = 0;
	/// <summary>
	/// Click clears this flag, and only the end of the outgoing page's tween sets it again, so
	/// presses during a page slide are dropped.
	/// </summary>
	private bool canChangePane = true;
	
	
	void Awake()
	{
		instance = this;
		content_oldX = this.content.sizeDelta.x;
		this.avatar = GameManager.entityManager.Player as Avatar;
		this.transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBack).OnKill(delegate ()
		{
			this.bag.gameObject.SetActive(true);
            
			this.bag.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutBack).OnKill(delegate ()
			{
				this.mask.gameObject.SetActive(false);
				Util.DoBtnAnim(r_btn, 0.15f);
				Util.DoBtnAnim(l_btn, 0.15f);
			});
		});
		EventInterface.AddOnEvent(r_btn, this.Click);
		EventInterface.AddOnEvent(l_btn, this.Click);
	}
	/// <summary>
	/// Pages rest at x = -568. FX 1 brings the next page in from 568 and pushes the current one out
	/// to -1704; any other FX does the mirror. cur_showPage is updated before the tweens finish,
	/// and action runs once the old page is hidden.
	/// </summary>
	public void changeScene(int scene, int FX = 1, Action action = null)
	{
		GameManager.GetInstance().PlayeAudioEffect("切场景改");
		Transform Next_sceneOBJ = allPages[scene];
		Transform Cur_sceneOBJ = allPages[cur_showPage];

		Next_sceneOBJ.gameObject.SetActive(true);

		float inX = -568f;
		int outX = 1;

		if (FX == 1)
		{
			outX = -1704;
			Next_sceneOBJ.transform.localPosition = new Vector3(568f, 0, 0);
		}
		else
		{
			outX = 568;
			Next_sceneOBJ.transform.localPosition = new Vector3(-1704f, 0, 0);
		}

		cur_showPage = scene;

		Next_sceneOBJ.transform.DOLocalMoveX(-568f, 0.2f).OnKill(delegate ()
		{
		});

		Cur_sceneOBJ.transform.DOLocalMoveX(outX, 0.2f).OnKill(delegate ()
		{
			Cur_sceneOBJ.gameObject.SetActive(false);
			action?.Invoke();
			this.canChangePane = true;
		});
	}
	private void Click(Transform tr)
	{
		if (!this.canChangePane)
			return;
		this.canChangePane = false;
		Util.DoBtnAnim(tr, 0.15f);
		audioManager.GetInstance().PlayButtonClick();
		int scene = cur_showPage;
		if (tr == r_btn)
		{
			// r_btn steps backwards with wrap-around, so with 3 pages page 0 goes to page 2; l_btn
			// steps forward and wraps page 2 back to 0.
			scene -= 1;
			if (scene < 0)
				scene = allPages.Length - 1;
			this.changeScene(scene, -1);
		}
		else if (tr == l_btn)
		{
			scene += 1;
			scene %= allPages.Length;
			this.changeScene(scene, 1);
		}
	}

	public void adGetItem(Transform tr, itemData item)
	{
		Transform clone = Instantiate(this.GoldIcon.transform, tr.Find("Image").position, tr.Find("Image").rotation, tr);
		clone.GetComponent<Image>().sprite = Util.loadUISprite("item/" + item.iconID);
		clone.localScale = tr.Find("Image").localScale;
		clone.GetComponent<Image>().SetNativeSize();
		clone.gameObject.SetActive(true);
		clone.SetParent(bagRoot, true);
		// Integer Random.Range excludes the upper bound, so rX lies in -10..9 and the icon lands
		// on the diagonal near bagRoot's origin.
		float rX = UnityEngine.Random.Range(-10, 10);
		Vector3 v3 = new Vector3(rX, rX);
		clone.DOLocalMove(v3, 0.5f);


		avatar.GetItem(item);
	}

	public void buy(Transform tr, itemData item)
	{
		//扣钱
		if (this.useGoldOrGem(item) == false)
		{
			print("金币不足");
			GameManager.GetInstance().showStore(storeShowEnum.gold);
		}
		else
		{
			// The Image's first child supplies the sprite when it has one; otherwise the Image's
			// own sprite is used.
			Transform icon = tr.Find("Image").childCount == 0 ? tr.Find("Image") : tr.Find("Image").GetChild(0);
			Transform clone = Instantiate(this.GoldIcon.transform, tr.Find("Image").position, tr.Find("Image").rotation, tr);
			clone.GetComponent<Image>().sprite = icon.GetComponent<Image>().sprite;
			clone.localScale = tr.Find("Image").localScale;
			clone.GetComponent<Image>().SetNativeSize();
			clone.gameObject.SetActive(true);
			clone.SetParent(bagRoot, true);
			float rX = UnityEngine.Random.Range(-10, 10);
			Vector3 v3 = new Vector3(rX, rX);
			clone.DOLocalMove(v3, 0.5f);
			// The reported price is GoldPrice, or GemPrice when the item has no gold price.
			int price = item.GoldPrice == 0 ? item.GemPrice : item.GoldPrice;
			TDGManager.GetInstance().OnPurchase(item.itemName, 1, price);

			avatar.GetItem(item);
		}
	}
	/// <summary>
	/// Items with a positive GoldPrice are paid only in coin, and all others in gems. The balance
	/// drops only when it covers the price: with coin 30 and GoldPrice 50 this returns false and
	/// coin stays unchanged.
	/// </summary>
	public bool useGoldOrGem(itemData item)
	{
		if (item.GoldPrice > 0)
		{
			if (avatar.coin >= item.GoldPrice)
			{
				avatar.coin -= item.GoldPrice;
				return true;
			}
		}
		else
		{
			if (avatar.gem >= item.GemPrice)
			{
				avatar.gem -= item.GemPrice;
				return true;
			}
		}
		return false;
	}


	// Update is called once per frame
	void Update()
	{

	}
}
