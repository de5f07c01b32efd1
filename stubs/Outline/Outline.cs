// Stand-in for the third-party outline component the scripts toggle as `Outline` (a highlight
// drawn around an object): plain, it holds its settings and draws nothing.
using UnityEngine;

public class Outline : MonoBehaviour
{
    public enum Mode { OutlineAll, OutlineVisible, OutlineHidden, OutlineAndSilhouette, SilhouetteOnly }
    public Mode OutlineMode;
    public Color OutlineColor = Color.white;
    public float OutlineWidth = 2f;
}
