/*
 * Pressing Y while rt is set reads the render texture back into an x-by-y texture, encodes it as
 * PNG and writes it to a fixed file path.
 */
using UnityEngine;
using System.IO; 

public class SaveRenderTexture : MonoBehaviour {
    public RenderTexture rt;

    // set the width of the texture here
    public int x = 1200;
    // set the hight of the texture here
    public int y = 1800;

    void Update() {
        if(rt == null) return;

        if(Input.GetKeyDown(KeyCode.Y)) {
            Debug.Log("screeny zrobiony!");
            SaveTexture();
        }
    }

    public void SaveTexture(){
        Texture2D tex = toTexture2D(rt);
        var bytes = tex.EncodeToPNG();
        Destroy(tex);
        File.WriteAllBytes("C:/Users/Developer/Desktop/Render.png", bytes);
    }

    Texture2D toTexture2D(RenderTexture rTex) {
        Texture2D tex = new Texture2D(x, y, TextureFormat.RGB24, false);

        RenderTexture.active = rTex;
        // Only the overlap of x by y with the render texture's size is copied; if rt is 1000 wide,
        // 1000 of the 1200 default columns are filled from it.
        tex.ReadPixels(new Rect(0, 0, Mathf.Min(x, rTex.width), Mathf.Min(y, rTex.height)), 0, 0);
        tex.Apply();
        return tex;
    }
}
