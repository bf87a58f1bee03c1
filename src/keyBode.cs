/*
 * Makes one piano key play its sound, trigger PianoPanel's effect on the key and switch to the
 * pressed sprite when a pointer enters it. The original sprite comes back on exit.
 */
using UnityEngine.UI;
using UnityEngine;

public class keyBode : MonoBehaviour {

	AudioSource audioSource;
	Sprite nor_sp;
	public Sprite priceSprite;

	Image image;
	void Start () {
		image = transform.GetComponent <Image> ();
		// Cached so onExit can restore it after onEnter swaps in priceSprite.
		nor_sp = image.sprite;
		audioSource = transform.GetComponent <AudioSource>();

		EventInterface.AddOnEvent (transform, onEnter,"onEnter");
		EventInterface.AddOnEvent (transform, onExit,"onExit");
	}

	private void onExit(Transform go){
		image.sprite = nor_sp;
	}

	private void onEnter(Transform go){
		audioSource.Play ();
		PianoPanel.instance.showEFF (transform);
		image.sprite = priceSprite;
	}

	private void Click(Transform go){
		audioSource.Play ();
		PianoPanel.instance.showEFF (transform);
	}

	void Update () {
		
	}
}
