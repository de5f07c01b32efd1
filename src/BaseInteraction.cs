/*
 * An interactable switch that activates a camp once, and only while the camp centre sits above the
 * current oxygen level's height. CheckCanActive recomputes that permission at start and on each
 * oxygen change, and it shows the sign only for an inactive camp that could be activated.
 * Activating plays the switch and lamp animations and a sound, hides the sign, posts a
 * notification, and completes the current subquest if it is a camp subquest for this baseID.
 */
using UnityEngine;

public class BaseInteraction : Interactable{

  [Space(10)]
  public bool isActive;
  public int baseID;
  public Transform baseCenter;
  public float radius;

  [Space(10)]
  public GameObject baseLamp;
  public GameObject sign;

  [Space(10)]
  public AudioClip switchSound;

  private bool canActive = false;

  private Animator animatorSwitch;
  private Animator animatorLamp;

  private AudioSource audioSource;

  private void Start() {
    CheckCanActive();
    animatorSwitch = GetComponent<Animator>();
    animatorLamp = baseLamp.GetComponent<Animator>();
    audioSource = PlayerController.instance.GetComponent<AudioSource>();
    Oxygen.instance.onOxygenChangedCallback += CheckCanActive;
  }

  public override void Interaction() {
    base.Interaction();
    ActiveBase();
    EndInteraction();
  }

  public override void EndInteraction() {
    base.EndInteraction();
  }

  private void ActiveBase() {
    if (isActive || !canActive) { return; }
    animatorSwitch.SetTrigger("Switch");
    animatorLamp.SetTrigger("Active");

    isActive = true;
    sign.SetActive(false);

    audioSource.PlayOneShot(switchSound, 0.4f);

    Notification notifcation = Notification.instance;
    string text = LanguageManager.GetNotification("New camp discovered", 14);
    notifcation.AddNotification(text, notifcation.Hammer);
    CheckCampQuest();
  }

  private void CheckCanActive() {
    Oxygen oxygen = Oxygen.instance;
    float height = baseCenter.transform.position.y;
    float oxygen_height = oxygen.oxygenLevels[oxygen.currentLevel].height;

    // The test is strictly above, so a camp exactly at the oxygen height cannot be activated.
    if (height > oxygen_height) { canActive = true; }
    else { canActive = false; }

    bool showSign = (!isActive && canActive);
    sign.SetActive(showSign);
  }

  private void CheckCampQuest() {
    Subquest subquest = QuestCheck.GetCurrentSubquest();
    if (subquest == null) { return; }
    if (subquest.GetType() != typeof(SubquestCamp)) { return; }
    if (((SubquestCamp)subquest).base_id == baseID) {
      QuestCheck.SetSubquestDone();
    }
  }
}
