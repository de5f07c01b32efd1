/*
 * Holds the player's three skill levels and mirrors them into three TextMeshPro labels. Each
 * setter stores its value, rewrites all three labels through RefreshPoints and shows the "Skills"
 * tutorial message when that skill is exactly 1 while the other two are 0. LoadSkills writes the
 * fields directly, so loading a save never shows the tutorial.
 */
using UnityEngine;
using TMPro;

public class PlayerSkills : MonoBehaviour
{
  public AudioClip notificationSound;
  private int _blacksmithing = 0;
  private int _alchemy = 0;
  private int _technology = 0;

  [Space(10)]
  public TextMeshProUGUI blacksmithingText;
  public TextMeshProUGUI alchemyText;
  public TextMeshProUGUI technologyText;
  private AudioSource audioSource;
  public int blacksmithing
  {
    get { return _blacksmithing; }
    set
    {
      _blacksmithing = value;
      RefreshPoints();
      // The check runs after the write: blacksmithing going from 0 to 1 with the others at 0 shows
      // the message, and a later step from 1 to 2 does not.
      if (_technology == 0 && blacksmithing == 1 && alchemy == 0)
      {
        TutorialManager.instance.ShowMessage("Skills");
      }
    }
  }
  public int alchemy
  {
    get { return _alchemy; }
    set
    {
      _alchemy = value;
      RefreshPoints();
      if (_technology == 0 && blacksmithing == 0 && alchemy == 1)
      {
        TutorialManager.instance.ShowMessage("Skills");
      }
    }
  }
  public int technology
  {
    get { return _technology; }
    set
    {
      _technology = value;
      RefreshPoints();
      if (_technology == 1 && blacksmithing == 0 && alchemy == 0)
      {
        TutorialManager.instance.ShowMessage("Skills");
      }
    }
  }

  public static PlayerSkills instance;
  void Awake()
  {
    instance = this;
  }

  void Start()
  {
    // audioSource stays null until Start runs, so PlayNotificationSound needs Start to have run
    // first.
    audioSource = PlayerController.instance.GetComponent<AudioSource>();
  }
  void RefreshPoints()
  {
    blacksmithingText.text = blacksmithing.ToString();
    alchemyText.text = alchemy.ToString();
    technologyText.text = technology.ToString();
  }

  public void PlayNotificationSound()
  {
    audioSource.PlayOneShot(notificationSound);
  }

  /// <summary>
  /// Parameter order is technology, alchemy, blacksmithing, which differs from the field order.
  /// </summary>
  public void LoadSkills(int tech, int alch, int blacksmth)
  {
    _technology = tech;
    _alchemy = alch;
    _blacksmithing = blacksmth;
    RefreshPoints();
  }
}
