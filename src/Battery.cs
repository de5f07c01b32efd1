/*
 * Holds one battery's stored energy and shows it on the emission of its "Light" child. The tint
 * runs from red when empty toward green when full, and a bolt icon shows only at zero. Setting
 * amount clamps the value and recolors the light at once, and Save pairs the amount with the
 * object's sibling index.
 */
using UnityEngine;

public class Battery : MonoBehaviour
{
    public int maxAmount;
    public float lightIntensity = 1f;
    public GameObject boltIcon;

    public int amount { get { return _amount; }
                        set {
                                // Clamped to 0..maxAmount, so an overshoot is cut off. Example: 98
                                // + 5 with a maxAmount of 100 stores 100.
                                _amount = Mathf.Clamp(value, 0, maxAmount);
                                SetColor();
                            } }

    int _amount = 0;

    Material lightMaterial;
    // Start is called before the first frame update
    void Start()
    {
        lightMaterial = transform.Find("Light").GetComponent<MeshRenderer>().material;
        SetColor(); 
    }

    public void SetColor()
    {
        // Fetched here as well because amount can be set before Start has run.
        if (lightMaterial == null)
            lightMaterial = transform.Find("Light").GetComponent<MeshRenderer>().material;

        // Example: 50 of 100 gives a hue of 0.16, halfway between red (0) and the 0.32 used when
        // full.
        float normalized = (float)_amount / (float)maxAmount;
        float hue = 0.32f * normalized;

        lightMaterial.SetVector("_EmissionColor", Color.HSVToRGB(hue, 1f, 1f) * lightIntensity);

        if (_amount == 0)
        {
            boltIcon.SetActive(true);
        }
        else
        {
            boltIcon.SetActive(false);
        }
    }

    public BatteryData Save() {
        return new BatteryData() { indexID = transform.GetSiblingIndex(), amount = amount };
    }
}
