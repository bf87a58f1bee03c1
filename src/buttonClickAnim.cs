using UnityEngine;
using DG.Tweening;
public class buttonClickAnim : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    void Click(Transform tr)
    {
        // Shakes the scale for 1 second with strength 1 and 10 vibrations.
        tr.DOShakeScale(1, 1, 10);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
