/*
 * Language picker popup: it scales in, marks the button that matches GameManager.CurLanguage, and
 * on any button press stores the chosen language as a SystemLanguage name string and then destroys
 * itself.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class SeleLanguePanel : MonoBehaviour
{
	public Transform closeBtn,cnTransform,enTransform,jpTransform,root;
	itemData myItem;
	private void Awake()
	{
		EventInterface.AddOnEvent(closeBtn, this.click);
        EventInterface.AddOnEvent(cnTransform, this.click);
		EventInterface.AddOnEvent(enTransform, this.click);
		EventInterface.AddOnEvent(jpTransform, this.click);

		this.root.localScale = Vector3.zero;
		this.root.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
		// CurLanguage holds SystemLanguage names such as "Chinese"; any other value leaves every
		// "sele" marker as the prefab has it.
		if (GameManager.CurLanguage== SystemLanguage.Chinese.ToString())
        {
			cnTransform.Find("sele").gameObject.SetActive(true);
        }
        else if (GameManager.CurLanguage == SystemLanguage.English.ToString())
        {
			enTransform.Find("sele").gameObject.SetActive(true);
		}
        else if (GameManager.CurLanguage == SystemLanguage.Japanese.ToString())
        {
			jpTransform.Find("sele").gameObject.SetActive(true);
		}
	}
	private void click(Transform tr)
	{
		audioManager.GetInstance().PlaySoundEffect("music/btnCommon");

        if (tr==this.cnTransform)
        {
			GameManager.CurLanguage = SystemLanguage.Chinese.ToString();
		}
        else if (tr == this.enTransform)
        {
			GameManager.CurLanguage = SystemLanguage.English.ToString();
        }
        else if (tr == this.jpTransform)
        {
			GameManager.CurLanguage = SystemLanguage.Japanese.ToString();
		}
		// Every button reaches this line, so closeBtn, which matches no language branch, just
		// closes the panel and leaves the language unchanged.
		Destroy(this.gameObject);
	}
}
