/*
 * When an object named exactly Player enters its 2D trigger, this item calls psPanel.AddTime and
 * deactivates itself.
 */
using UnityEngine;

public class pashuTimeItem : MonoBehaviour
{
    public pashuPanel psPanel;
    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.name == "Player")
        {
            psPanel.AddTime();
            print("时间增加");
            gameObject.SetActive(false);
        }
    }
}
