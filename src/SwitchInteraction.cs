/*
 * Base for one-time switches. Interaction refuses with "Nothing interesting..." while the switch
 * is already active or not yet usable. Otherwise Active plays the sound, marks the switch active,
 * reports the subquest done and runs the subclass Action. canUse shows the mark and isActive hides
 * it, and GetData and Load carry both flags through saves, with ActionLoad restoring the switched
 * state without sound or quest progress.
 */
using UnityEngine;

public abstract class SwitchInteraction : Interactable
{
    private bool _canUse = false;
    private bool _isActive = false;

    public int switch_id;
    public AudioClip switchSound;
    public GameObject mark;

    private AudioSource audioSource;


    public bool canUse { get => _canUse; set { _canUse = value; if(_canUse) mark.SetActive(true); } }
    public bool isActive {  get => _isActive; set { _isActive = value; if (_isActive) mark.SetActive(false); } }

    private void Awake()
    {
        // Setting false does not touch the mark; only true values of canUse or isActive change it.
        isActive = false;
    }
    protected virtual void Start()
    {
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }

    public override void Interaction()
    {
        base.Interaction();
        if (isActive || !canUse)
        {
            string text = LanguageManager.GetNotification("Nothing interesting...", 38);
            PlayerNotification.instance.AddMessageOnce(text);
            EndInteraction();
            return;
        }

        Active();
        EndInteraction();
    }

    public override void EndInteraction()
    {    
        base.EndInteraction();
    }

    void Active()
    {
        if (switchSound != null)
            audioSource.PlayOneShot(switchSound);

        isActive = true;
        QuestCheck.SetSubquestDone();

        Action();
    }
    void LoadSwitch()
    {

    }
    public abstract void Action();

    public abstract void ActionLoad();

    public SwitchInteractionData GetData()
    {
        return new SwitchInteractionData()
        {
            id = switch_id,
            isActive = isActive,
            canUse = canUse,
        };
    }

    public void Load(SwitchInteractionData data)
    {
        // canUse is set first so that an active switch ends with its mark hidden.
        canUse = data.canUse;
        isActive = data.isActive;

        if (isActive)
            ActionLoad();
    }

    private void OnEnable()
    {
        SaveSystemRefContainer.instance.AddToContainer(this);
    }

    private void OnDestroy()
    {
        SaveSystemRefContainer.instance.RemoveFromContainer(this);
    }
}
