/*
 * A two-state toggle built from children named "close" and "open", with one of them visible. A
 * click on the visible child flips the state and reports the new value to the callback given to
 * initSwitch.
 */
using UnityEngine;
using UnityEngine.UI;
public class switchOP : MonoBehaviour {

    public delegate void switchCB(bool b);
    Transform close;
    Transform open;
    switchCB cb;
    bool isInit;
    void Awake()
    {
        init();
    }


    void init()
    {
        // The isInit guard lets initSwitch run before Awake without registering the click handlers
        // twice.
        if (isInit)
            return;
        close = transform.Find("close");
        open = transform.Find("open");
        EventInterface.AddOnEvent(close, Click);
        EventInterface.AddOnEvent(open, Click);
        isInit = true;
    }

    public void initSwitch(switchCB _cb)
    {
        init();
        cb = _cb;
    }
    public void SetSwitch(bool b)
    {
        if (b)
        {
            close.gameObject.SetActive(false);
            open.gameObject.SetActive(true);

        }
        else
        {
            close.gameObject.SetActive(true);
            open.gameObject.SetActive(false);
        }
    }

    void Click(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        // cb is called without a null check, so initSwitch must have run before the first click.
        if (tr == close)
        {
            SetSwitch(true);
            cb(true);
        }
        else if (tr == open)
        {
            SetSwitch(false);
            cb(false);
        }
    }


	// Update is called once per frame
	void Update () {
		
	}
}
