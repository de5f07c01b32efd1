/*
 * Drives how the building gun is held and lit. While show is true, each frame sets the right-hand
 * IK height from the distance between the player and the building pointer. SetBuildingGunColor
 * switches the emissive material between two colours. Setting show fires the inventory
 * slot-changed callback so its listeners refresh. Start reads the pointer from BuildingMode and
 * the IK settings from the gun item, so both must exist before the first Update.
 */
using UnityEngine;

public class BuildingGun : MonoBehaviour
{
    private bool _show;

    public Item buildingGun;

    public float colorIntensity = 1f;
    public Color redCol = Color.white;
    public Color greenCol = Color.white;
    [Space(10)]
    public Material lightMat;

    [Header("IK settings")]
    public float maxPlayerDistance = 10f;
    public float minPlayerDistance = 1f;

    [Space(10)]
    public float startHandPos = 0.3f;
    public float endHandPos = 0.4f;

    [Space(10)]
    public float handSpeed = 1f;

    private IKsettings holdSettings;

    /// <summary>
    /// This is the smoothed hand height; it starts at -0.3 and eases toward the negated target at a
    /// rate set by handSpeed.
    /// </summary>
    private float currentPosHand = -0.3f;

    private Transform pointer;

    public bool show { 
        get
        {
            return _show;
        }
        set
        {
            _show = value;

            if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
                PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
        }
    }

    public static BuildingGun instance;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        pointer = BuildingMode.instance.pointer.transform;
        holdSettings = buildingGun.ikSettings;
    }

    // Update is called once per frame
    void Update()
    {
        if (!show)
            return;

        SetHandPos();
    }

    private void SetHandPos()
    {
        float posValue = CountHandPosition() * -1f;
        currentPosHand = Mathf.Lerp(currentPosHand, posValue, Time.deltaTime * handSpeed);
        holdSettings.rightHandPosition.y = currentPosHand;
    }

    private float CountHandPosition()
    {
        // The distance is clamped first, so delta stays in 0..1. With min 1, max 10 and a distance
        // of 5.5, delta is 0.5 and the result is 0.3 + 0.1 * 0.5 = 0.35, which becomes y = -0.35.
        // If min equals max, the division is 0/0, and the NaN it gives is replaced by 0.
        float delta = (CheckDistance() - minPlayerDistance) / (maxPlayerDistance - minPlayerDistance);

        if (float.IsNaN(delta))
            delta = 0f;

        float distance = (endHandPos - startHandPos) * delta;

        return startHandPos + distance;
    }

    private float CheckDistance()
    {
        return Mathf.Clamp(Vector3.Distance(PlayerController.instance.transform.position, pointer.position), minPlayerDistance, maxPlayerDistance);
    }

    public void SetBuildingGunColor(bool option)
    {
        Color col = option ? greenCol : redCol;
        // The colour is multiplied by colorIntensity to scale the emission brightness.
        lightMat.SetColor("_EmissionColor", col * colorIntensity);
    }
}
