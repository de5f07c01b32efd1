/*
 * Saves a screenshot on each Y press, numbering files from id upward so successive captures in one
 * run don't overwrite each other.
 */
using UnityEngine;

public class ScreeshotTaker : MonoBehaviour {
    public int id = 1;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Y)) {
            TakeScreenshot();
        }
    }

    void TakeScreenshot() {
        ScreenCapture.CaptureScreenshot("screenshot" + id.ToString() + ".png");
        id++;
    }
}
