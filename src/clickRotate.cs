using UnityEngine;
using DG.Tweening;

public class clickRotate : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        EventInterface.AddOnEvent(transform, Click);
    }

    void Click(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        // The int overload of Random.Range excludes its max, so candom is -1, 0 or 1.
        int candom = Random.Range(-1, 2);
        // Adds three full turns either way, or none when candom is 0, over 1 second.
        transform.DORotate(new Vector3(0, 0, candom * 1080), 1, RotateMode.WorldAxisAdd);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
