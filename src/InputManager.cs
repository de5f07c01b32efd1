using UnityEngine;

public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Only publishes the instance; it has no other behaviour.
    /// </summary>
    public static InputManager instance;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }
}
