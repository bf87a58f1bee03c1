/*
 * Sets the camera's field of view once, from the screen aspect ratio.
 */
using UnityEngine;


public class cameraSeat : MonoBehaviour
{

    Camera camera;

    // Use this for initialization
    void Start()
    {
        camera = transform.GetComponent<Camera>();


        //适配
        float width = Screen.width;
        float height = Screen.height;
        // A ratio above 1.77 gives 35.5, above 1.5 up to 1.77 gives 42, and 1.5 or less gives 50.
        // For example, 1920×1080 (1.78) gives 35.5 and 2048×1536 (1.33) gives 50.
        float w = width / height;
        if (w > 1.77f)
        {
            w = 35.5f;
        }
        else if (w <= 1.77f && w > 1.5f)
        {
            w = 42f;
        }
        else if (w <= 1.5f)
        {
            w = 50;
        }
        camera.fieldOfView = w;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
