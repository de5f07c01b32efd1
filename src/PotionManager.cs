/*
 * Runs the timed effects of health, armor and oxygen potions and their UI bars. Each Add method
 * either applies an instant potion at once or restarts that kind's coroutine. The coroutine plays
 * a sound, shows the bar and drains it over 15 seconds, and for health and oxygen it also adds
 * points to the shared PlayerStats every 1.5 seconds. The armor effect instead raises
 * PlayerArmor's hasActivePotion flag and shows a shield for its duration. Start reads the
 * PlayerController and PlayerStats singletons, so those must exist before it runs.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PotionManager : MonoBehaviour
{
    public GameObject healthInfo;
    public Image healthBar;

    [Space(10)]
    public GameObject armorInfo;
    public GameObject shieldEffect;
    public Image armorBar;

    [Space(10)]
    public GameObject oxygenInfo;
    public Image oxygenBar;

    [Space(10)]
    public AudioClip potionSound;

    private PlayerStats playerStats;
    private AudioSource audioSource;

    /// <summary>
    /// Stored so StopCoroutine can halt the exact running enumerator when a potion of the same kind
    /// is taken again; a new potion restarts the 15-second timer rather than stacking.
    /// </summary>
    private IEnumerator healthCo;
    private IEnumerator armorCo;
    private IEnumerator oxygenCo;

    /// <summary>
    /// Set in Awake, so other scripts can use it from their Start onward.
    /// </summary>
    public static PotionManager instance;

    void Awake() 
    {
        instance = this;
    }

    void Start() 
    {
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
        playerStats = PlayerStats.instance;
        HideBars();
    }

    private void HideBars()
    {
        healthInfo.SetActive(false);
        armorInfo.SetActive(false);
        oxygenInfo.SetActive(false);
        shieldEffect.SetActive(false);
    }

    public void AddHealthPotion(Potion potion)
    {
        // An instant potion adds pointsPerSecond once, with no sound, bar or coroutine.
        if (potion.instant == true)
        {
            playerStats.currentHealth += potion.pointsPerSecond;
            return;
        }

        if (healthCo != null)
            StopCoroutine(healthCo);

        healthCo = HealthCoroutine(potion.pointsPerSecond, 15);
        StartCoroutine(healthCo);
    }

    public void AddArmorPotion(Potion potion)
    {
        // Armor has no instant branch; every armor potion runs the timed effect.
        if (armorCo != null)
            StopCoroutine(armorCo);

        armorCo = ArmorCoroutine(potion.pointsPerSecond, 15);
        StartCoroutine(armorCo);
    }

    public void AddOxygenPotion(Potion potion)
    {
        if (potion.instant == true)
        {
            playerStats.currentOxygen += potion.pointsPerSecond;
            return;
        }

        if (oxygenCo != null)
            StopCoroutine(oxygenCo);

        oxygenCo = OxygenCoroutine(potion.pointsPerSecond, 15);
        StartCoroutine(oxygenCo);
    }

    private IEnumerator HealthCoroutine(int pointsPerSec, float time)
    {
        PlaySound();
        healthInfo.SetActive(true);

        healthBar.fillAmount = 1;
        float elapsedTime = 0f;
        float pointsTime = 0; 

        while (elapsedTime < time)
        {
            float t = elapsedTime / time;
            // SmoothStep eases the fill from 1 to 0; t is taken before elapsedTime grows, so at t
            // 0.5 the bar reads 0.5 and the last drawn fill is just above 0.
            float amount = Mathf.SmoothStep(1f, 0f, t);

            elapsedTime += Time.deltaTime;
            healthBar.fillAmount = amount;

            pointsTime += Time.deltaTime;

            // Points are added every 1.5 seconds and any overshoot is dropped, so a 15-second
            // potion gives at most ten ticks of pointsPerSec each.
            if (pointsTime >= 1.5f)
            {
                pointsTime = 0;
                playerStats.currentHealth += pointsPerSec;
            }

            yield return new WaitForEndOfFrame();
        }

        healthInfo.SetActive(false);
    }

    private IEnumerator OxygenCoroutine(int pointsPerSec, float time)
    {
        PlaySound();
        oxygenInfo.SetActive(true);

        oxygenBar.fillAmount = 1;
        float elapsedTime = 0f;
        float pointsTime = 0;

        while (elapsedTime < time)
        {
            float t = elapsedTime / time;
            float amount = Mathf.SmoothStep(1f, 0f, t);

            elapsedTime += Time.deltaTime;
            oxygenBar.fillAmount = amount;

            pointsTime += Time.deltaTime;

            if (pointsTime >= 1.5f)
            {
                pointsTime = 0;
                playerStats.currentOxygen += pointsPerSec;
            }

            yield return new WaitForEndOfFrame();
        }

        oxygenInfo.SetActive(false);
    }

    private IEnumerator ArmorCoroutine(int armor, float time)
    {
        PlaySound();
        armorInfo.SetActive(true);
        shieldEffect.SetActive(true);

        // Stopping this coroutine early skips the reset at the end; the replacement coroutine sets
        // the flag again and clears it when it finishes.
        PlayerArmor.instance.hasActivePotion = true;

        armorBar.fillAmount = 1;
        float elapsedTime = 0f;

        while (elapsedTime < time)
        {
            float t = elapsedTime / time;
            float amount = Mathf.SmoothStep(1f, 0f, t);

            elapsedTime += Time.deltaTime;
            armorBar.fillAmount = amount;

            yield return new WaitForEndOfFrame();
        }

        armorInfo.SetActive(false);
        shieldEffect.SetActive(false);

        PlayerArmor.instance.hasActivePotion = false;
    }

    private void PlaySound()
    {
        audioSource.PlayOneShot(potionSound);
    }
}
