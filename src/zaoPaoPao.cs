/*
 * When a collider tagged paomo enters, shows that collider's first child. Once 8 or more children
 * of its parent show their first child, it calls the shared sprinkler's Over.
 */
using UnityEngine;

public class zaoPaoPao : MonoBehaviour
{
    void Start()
    {
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "paomo")
        {
            // Random.Range with ints returns 0 to 3, so index 2 is a one-in-four chance of 1 exp,
            // granted only when the child was hidden.
            int index = Random.Range(0, 4);
            if (!other.transform.GetChild(0).gameObject.activeSelf && index == 2)
            {
                GameManager.GetInstance().AddPlayerExp(1);
            }
            Util.SetActive(other.transform.GetChild(0), true);
            if (checkIsOk(other.transform.parent))
            {
                sprinkler._sprinkler.Over();

            }
        }
    }

    bool checkIsOk(Transform tr) {
        int count = 0;
        foreach (Transform item in tr)
        {
            if (item.GetChild(0).gameObject.activeSelf) {
                count += 1;
            }
        }

        // Once the count is 8 or more, each later entry calls Over again.
        if (count >= 8)
        {
            return true;
        }
        return false;
    }

    void Update()
    {
    }
}
