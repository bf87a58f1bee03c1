using UnityEngine;

public class clision : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Logs every object that hits this 2D collider. Unity raises this only when one side has a
    /// Rigidbody2D.
    /// </summary>
    void OnCollisionEnter2D(Collision2D d)
    {
        print(d.gameObject.name);
    }
}
