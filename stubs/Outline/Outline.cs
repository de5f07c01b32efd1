// Stand-in for the third-party outline component the scripts toggle as `Outline` (a highlight
// drawn around an object): plain, it draws nothing.
using UnityEngine;

public class Outline : MonoBehaviour { }
