/*
 * Rotates on-screen pointers toward the current quest target and an optional extra target. Angles
 * are taken relative to the camera's heading. A pointer shows only when its target is farther than
 * hideDistance. RefreshQuestTarget must be called to cache the current subquest's target; Update
 * does not read the subquest itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMapTarget : MonoBehaviour
{
    public Transform questPointerCenter;
    public GameObject questPointer;

    public Transform extraPointerCenter;
    public GameObject extraPointer;

    Subquest currentSubquest;
    Transform player;
    Vector3 questTarget;
    [HideInInspector] public Vector3 extraTarget;

    float distance;
    bool canShow;

    public static MiniMapTarget instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        player = PlayerController.instance.transform;
    }

    void Update()
    {
        ShowQuestTarget();
        ShowExtraTarget();
    }

    void ShowQuestTarget()
    {
        if (!canShow || currentSubquest == null)
        {
            questPointer.SetActive(false);
            return;
        }

        RotateToTarget(questTarget, questPointerCenter);
        ShowPointer(questPointer);
    }

    void ShowExtraTarget()
    {
        if (!MapZoom.instance.isExtraMarkerActive) return;

        RotateToTarget(extraTarget, extraPointerCenter);
        ShowPointer(extraPointer);
    }

    /// <summary>
    /// Works on the flat x/z plane. The target's yaw minus the camera's yaw becomes a z rotation
    /// for the UI. For example, a target at yaw 0 with the camera at yaw 90 rotates the pointer by
    /// 90 degrees.
    /// </summary>
    void RotateToTarget(Vector3 target, Transform pointerCenter)
    {
        Vector3 playerPos = new Vector3(player.position.x, 0, player.position.z);
        Vector3 questPos = new Vector3(target.x, 0, target.z);
        Quaternion direction = Quaternion.LookRotation(questPos - playerPos, Vector3.up);

        float cameraAngle = Camera.main.transform.rotation.eulerAngles.y;
        Quaternion rotation = Quaternion.Euler(0f, 0f, -direction.eulerAngles.y + cameraAngle);
        pointerCenter.rotation = rotation;

        // Stored in a field that ShowPointer reads, so ShowPointer must be called right after this
        // for the same target.
        distance = Vector3.Distance(playerPos, questPos);
    }

    void ShowPointer(GameObject pointer)
    {
        if(distance > hideDistance)
        {
            pointer.SetActive(true);
        }
        else
        {
            pointer.SetActive(false);
        }
    }

    /// <summary>
    /// Within this many units of the target, the pointer is hidden.
    /// </summary>
    public float hideDistance = 21f;

    public void RefreshQuestTarget()
    {
        // The quest pointer is allowed only when the current subquest has a target marker;
        // otherwise it is hidden.
        currentSubquest = QuestCheck.GetCurrentSubquest();
        if (currentSubquest == null)
        {
            canShow = false;
            return;
        }

        // Go to map marker
        if (currentSubquest.targetMarker != null)
        {
            questTarget = currentSubquest.targetMarker.worldPosition;
            canShow = true;
            return;
        }

        canShow = false;
    }
}
