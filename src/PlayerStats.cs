/*
 * Tracks the player's health, hunger and oxygen, shows them as icon rows, text and a fill bar, and
 * handles death. Each property clamps its value to 0..max and calls its Set method to update the
 * text. Health also animates its icons and calls Die at 0. Start fills all three stats and
 * launches three endless coroutines: hunger drains, oxygen drains or refills depending on
 * Oxygen.instance, and a heartbeat check runs once per real-time second. Die runs once, freezes
 * the player, stores the cause in the static deathType and loads the "Dead" scene behind a fade.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerStats : MonoBehaviour
{
  [Header("Health")]
  public int maxHealth;
  public Texture fullHeart;
  public Texture halfHeart;
  public Texture emptyHeart;
  public Transform healthParent;

  [Header("Hunger")]
  public int maxHunger;
  public Texture fullCarrot;
  public Texture halfCarrot;
  public Texture emptyCarrot;
  public Transform hungerParent;

  [Header("Oxygen")]
  public int maxOxygen;

  [Header("Bagback")]
  public float lightIntensity = 1f;

  [Header("Sounds Effects")]
  public AudioClip[] eatSound;

  [Header("Player Death")]
  public AudioClip deathSound;

  [Space(10)]
  public TextMeshProUGUI healthText;
  public TextMeshProUGUI hungerText;
  public TextMeshProUGUI oxygenText;

  [Space(10)]
  public Image oxygenBar;
  public Animator oxygenAlert;

  [Space(10)]
  public AudioSource heartbeatAS;

  public int currentHealth
  {
    get { return _currentHealth; }
    set
    {
      // Because of the clamp, damage can't push health below 0, so SetHealth's <= 0 check sees
      // exactly 0.
      _currentHealth = Mathf.Clamp(value, 0, maxHealth);
      SetHealth();
    }
  }

  public int currentHunger
  {
    get { return _currentHunger; }
    set
    {
      _currentHunger = Mathf.Clamp(value, 0, maxHunger);
      SetHunger();
    }
  }

  public int currentOxygen
  {
    get { return _currentOxygen; }
    set
    {
      _currentOxygen = Mathf.Clamp(value, 0, maxOxygen);
      SetOxygen();
    }
  }

  /// <summary>
  /// Static, so the value outlives this scene and stays readable after "Dead" loads.
  /// </summary>
  public static DeathType deathType = DeathType.None;
  private int _currentHealth;
  private int _currentHunger;
  private int _currentOxygen;
  private MeshRenderer bagpack;
  private Animator animator;

  /// <summary>
  /// Hunger, oxygen and damage can each reach Die; this flag makes every call after the first
  /// return at once.
  /// </summary>
  [HideInInspector] public bool isDead = false;
  /// <summary>
  /// Displayed fill level, eased toward the real oxygen fraction each frame.
  /// </summary>
  private float oxygenBarAmount = 0f;
  private GameplayProfileManager gameplayProfile;

  public static PlayerStats instance;
  void Awake()
  {
    instance = this;
  }

  void Start()
  {
    gameplayProfile = GameplayProfileManager.instance;
    animator = PlayerController.instance.GetComponent<Animator>();
    bagpack = GameObject.FindGameObjectWithTag("Bagpack").GetComponent<MeshRenderer>();

    // Writes the backing fields directly so the setters' text, animations and death checks don't
    // fire during setup; the Refresh calls and SetStats draw the first state.
    _currentHealth = maxHealth;
    _currentHunger = maxHunger;
    _currentOxygen = maxOxygen;
    RefreshHealth();
    RefreshHunger();
    StartCoroutine(HungerCoroutine());
    StartCoroutine(OxygenCoroutine());
    StartCoroutine(HeartbeatCoroutine());
    SetStats();
    oxygenBarAmount = currentOxygen;

  }

  void Update()
  {
    SetOxygenBar();
  }

  void SetStats()
  {
    string stats = currentHealth + " / " + maxHealth;
    healthText.text = stats;

    stats = currentHunger + " / " + maxHunger;
    hungerText.text = stats;

    stats = currentOxygen + " / " + maxOxygen;
    oxygenText.text = stats;
  }

  public void RefreshHealth()
  {
    StatsManager.RefreshBarLeft(
      fullHeart,
      halfHeart,
      emptyHeart,
      healthParent,
      maxHealth,
      _currentHealth
    );
  }
  public void RefreshHunger()
  {
    StatsManager.RefreshBarRight(
      fullCarrot,
      halfCarrot,
      emptyCarrot,
      hungerParent,
      maxHunger,
      _currentHunger
    );
  }
  void SetHealth()
  {
    string stats = currentHealth + " / " + maxHealth;
    healthText.text = stats;
    foreach (Transform child in healthParent.transform)
    {
      // Triggers "Grow" on every heart on each change. SetHunger does this only when an icon would
      // differ.
      child.GetComponent<Animator>().SetTrigger("Grow");
    }
    if (_currentHealth <= 0)
    {
      Die();
    }

  }
  void SetHunger()
  {
    string stats = currentHunger + " / " + maxHunger;
    hungerText.text = stats;
    // Animates the carrots only when HasChangeRight finds a child whose texture differs from what
    // the new value calls for.
    if (StatsManager.HasChangeRight(fullCarrot, halfCarrot, emptyCarrot, hungerParent, maxHunger, _currentHunger))
    {
      foreach (Transform child in hungerParent.transform)
      {
        child.GetComponent<Animator>().SetTrigger("Grow");
      }
    }
  }

  void SetOxygen()
  {
    string stats = currentOxygen + " / " + maxOxygen;
    oxygenText.text = stats;
  }

  void SetOxygenBar()
  {
    // Moves a deltaTime×2 share of the gap each frame: at 60 fps that is about 3%, so the bar
    // slides rather than snaps.
    oxygenBarAmount = Mathf.Lerp(oxygenBarAmount, ((float)currentOxygen / (float)maxOxygen), Time.deltaTime * 2f);
    oxygenBar.fillAmount = oxygenBarAmount;
  }

  IEnumerator HungerCoroutine()
  {
    while (true)
    {
      // Each tick takes one hunger point; with multiplier 1 and a maxHunger of 100, a full bar
      // would last 700 s.
      yield return new WaitForSeconds((7f * gameplayProfile.hungerTimeMultiplier));
      currentHunger--;
      if (currentHunger <= 0)
      {
        Die();
      }
      // Fires when a tick lands exactly on 15, which happens once per descent since ticks step by
      // one.
      if (currentHunger == 15)
      {
        string message = LanguageManager.GetNotification("I need something to eat", 33);
        PlayerNotification.instance.AddMessage(message);
      }
    }
  }

  IEnumerator OxygenCoroutine()
  {
    while (true)
    {
      // Each tick (a second times the difficulty's oxygen multiplier): with no oxygen source
      // oxygen drains 1, otherwise it refills 2.
      yield return new WaitForSeconds(1f * gameplayProfile.oxygenTimeMultiplier);
      if (!Oxygen.instance.hasOxygen())
      {
        oxygenAlert.SetBool("ShowAlert", true);
        currentOxygen--;
        currentOxygen = Mathf.Clamp(currentOxygen, 0, maxOxygen);
        if (currentOxygen <= 0)
        {
          Die();
        }
      }
      else
      {
        oxygenAlert.SetBool("ShowAlert", false);
        currentOxygen += 2;
        currentOxygen = Mathf.Clamp(currentOxygen, 0, maxOxygen);
      }

      // Hue runs from 0.29 at full oxygen to 0 at empty, moving the backpack light from green
      // toward red; half oxygen gives 0.145.
      Color newLightColor = Color.HSVToRGB(0.29f * ((float)currentOxygen / (float)maxOxygen), 1, 1);
      // Sets the emission of the renderer's second material, scaled by lightIntensity.
      bagpack.materials[1].SetVector("_EmissionColor", newLightColor * lightIntensity);

      string stats = currentOxygen + " / " + maxOxygen;
      oxygenText.text = stats;
    }
  }

  void LowOxygenEffect()
  {
    bool lowOxygen = currentOxygen <= 30;
    UnityEngine.Rendering.PostProcessing.ChromaticAberration chromaticAberration;
    Camera.main.gameObject.GetComponent<UnityEngine.Rendering.PostProcessing.PostProcessVolume>().profile.TryGetSettings<UnityEngine.Rendering.PostProcessing.ChromaticAberration>(out chromaticAberration);
    if (lowOxygen)
    {
      chromaticAberration.intensity.value = 0f;
      chromaticAberration.enabled.value = true;
    }
    else
    {
      chromaticAberration.enabled.value = false;
    }
  }

  IEnumerator HeartbeatCoroutine()
  {
    while (true)
    {
      // Uses a real-time wait, so the check keeps running while Time.timeScale is 0.
      yield return new WaitForSecondsRealtime(1f);
      HeartbeatSFX();
    }
  }

  void HeartbeatSFX()
  {
    // The heartbeat plays while any stat is low: health or hunger at 10 or below, or oxygen at 20
    // or below while no oxygen source is present.
    bool shouldPlayHeartbeatSound = currentHealth <= 10 ||
    currentHunger <= 10 ||
    (!Oxygen.instance.hasOxygen() && currentOxygen <= 20);
    if (shouldPlayHeartbeatSound)
    {
      if (!heartbeatAS.isPlaying)
      {
        heartbeatAS.Play();
      }
    }
    else
    {
      heartbeatAS.Stop();
    }
  }

  void Die()
  {
    if (isDead)
    {
      return;
    }
    SetDeathType();

    PlayerController.instance.GetComponent<AudioSource>().PlayOneShot(deathSound);

    EquipItem.instance.ResetCurrent();
    PlayerController.instance.canMove = false;
    PlayerController.instance.canRotate = false;
    animator.SetTrigger("Die");
    FightMode.instance.shield.SetActive(false);
    isDead = true;
    StartCoroutine(ShowEndScreenCoroutine());
  }

  void SetDeathType()
  {
    // The order fixes the cause when several stats are 0: health first, then hunger, then oxygen.
    if (currentHealth <= 0)
    {
      deathType = DeathType.Health;
    }
    else if (currentHunger <= 0)
    {
      deathType = DeathType.Hunger;
    }
    else if (currentOxygen <= 0)
    {
      deathType = DeathType.Oxygen;
    }
    else
    {
      deathType = DeathType.None;
    }
  }

  IEnumerator ShowEndScreenCoroutine()
  {
    yield return new WaitForSeconds(2.5f);

    AsyncOperation operation = SceneManager.LoadSceneAsync("Dead");
    // Loading starts during the death animation, but the scene switches only after the fade has
    // had 2.5 s.
    operation.allowSceneActivation = false;
    FadeManager.instance.ShowFadeInEffect();
    yield return new WaitForSeconds(2.5f);
    operation.allowSceneActivation = true;
  }

  void OnParticleCollision(GameObject other)
  {
    AttackInfo attackInfo = other.GetComponent<AttackInfo>();
    if (attackInfo != null)
    {
      if (!attackInfo.enemyShot)
      {
        // Ignores particles not fired by enemies.
        return;
      }
      float armorPercentage = PlayerArmor.instance.defense;
      if (PlayerArmor.instance.hasActivePotion)
      {
        armorPercentage += 50f;
      }
      // Defense, plus 50 with the potion, removes that percent of damage, capped at 90%. The
      // result is then rolled from half to full, scaled by difficulty and floored at 1. For
      // example, defense 30 and damage 40 give 28, which rolls to 14..27 because the int Range
      // excludes its maximum.
      float armorDamagePercentage = 1 - armorPercentage / 100;
      armorDamagePercentage = Mathf.Clamp(armorDamagePercentage, 0.1f, 1f);
      int damage = (int)(attackInfo.damage * armorDamagePercentage);
      damage = UnityEngine.Random.Range(damage / 2, damage);
      damage = (int)(damage * gameplayProfile.damageTakenMultiplier);
      if (damage <= 0)
      {
        damage = 1;
      }
      currentHealth -= damage;
      Vector3 popUpPos = transform.position;
      popUpPos.y += 2.2f;
      PopUpManager.instance.AddNotification(popUpPos, damage);
    }
  }
}
