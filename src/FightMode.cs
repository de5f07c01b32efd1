/*
 * Toggles a melee combat stance when the Rewired FightMode button is pressed, allowed only if
 * ActiveManager permits it and the selected slot holds a Weapon. While active, Update mirrors
 * isActive into the Animator, freezes movement during any layer-0 state tagged Attack, and starts
 * an attack on left click unless the cursor is over a slot. fightState tracks the toggle; it is
 * reset when enabling fails and set back when disabling is refused mid-attack. canHit opens the
 * window WeaponDetector uses to land one hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class FightMode : MonoBehaviour
{
    public GameObject shield;

    public AudioClip[] startSounds;
    public AudioClip[] swingSounds;

    Animator animator;
    AudioSource audioSource;

    PlayerController playerController;
    PlayerIK playerIK;
    PlayerInventoryNavigation inventoryBar;
    Inventory inventory;
    InteractionInfo interactionInfo;

    [HideInInspector]
    public bool isActive = false;
    [HideInInspector]
    public bool canHit = false;
    /// <summary>
    /// hasAttackAnimation is true while an Attack-tagged state plays, and DisableFight refuses to
    /// leave the stance then; canAttack lets the swing sound play once per enable or FightReset.
    /// </summary>
    bool hasAttackAnimation = false;
    bool canAttack;

    /// <summary>
    /// Resolved from Rewired player 0 on every access.
    /// </summary>
    Rewired.Player player { get { return ReInput.players.GetPlayer(0); } }

    public static FightMode instance;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        audioSource = PlayerController.instance.GetComponent<AudioSource>();

        playerController = PlayerController.instance;
        playerIK = PlayerIK.instance;
        inventoryBar = PlayerInventoryNavigation.instance;
        inventory = Inventory.instance;
        interactionInfo = InteractionInfo.instance;

        // Subscribed in Start and never removed, so any slot or inventory change re-runs
        // RefreshFightMode.
        inventoryBar.onSlotChangedCallback += RefreshFightMode;
        inventory.onInventoryChangedCallback += RefreshFightMode;
    }

    // Update is called once per frame
    void Update()
    {
        animator.SetBool("FightMode", isActive);

        if (isActive)
        {
            IsAttacking();

            if (Input.GetMouseButtonDown(0) && !interactionInfo.overSlotUI)
            {
                Attack();
            }
        }

        // Runs every frame whether or not the stance is active, since it reads the toggle button.
        StartFight();
    }

    void IsAttacking()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
        {
            hasAttackAnimation = true;
            playerController.canMove = false;
            playerController.attack = true;
        }
        else
        {
            hasAttackAnimation = false;

            // A dead player stays unable to move after the attack ends.
            if(!PlayerStats.instance.isDead)
                playerController.canMove = true;

            playerController.attack = false;
        }
    }

    void Attack()
    {
        int index = 0;

        if (index == 0)
        {
            animator.SetTrigger("Attack_1");

            if(canAttack)
                PlaySound(0);
        }
        else
        {
            animator.SetTrigger("Attack_2");

            if(canAttack)
                PlaySound(1);
        }

        // Cleared after every swing, so only the first attack after EnableFight or FightReset
        // plays a swing sound.
        canAttack = false;
    }

    void EnableFight()
    {
        // Reverting fightState makes the next press try to enable again rather than disable.
        if (!ActiveManager.instance.CanUseFightMode() || !CheckItem())
        {
            fightState = false;
            return;
        }

        if (!isActive)
        {
            shield.SetActive(true);
            playerController.canRun = false;
            playerIK.activeIK = false;

            hasAttackAnimation = false;

            isActive = true;
            canAttack = true;

            // voiceStart keeps playStartSound false for the clip's length, so re-entering the
            // stance within that time is silent; startSounds needs at least one clip.
            if (playStartSound)
            {
                int index = Random.Range(0, startSounds.Length);
                StartCoroutine(voiceStart(startSounds[index]));
                audioSource.PlayOneShot(startSounds[index], 0.5f);
            }
        }
    }

    void DisableFight()
    {
        // Refused while an attack animation plays: fightState goes back to true, so the toggle
        // still matches the active stance and the next press retries disabling.
        if (isActive && !hasAttackAnimation)
        {
            PlayerInventoryNavigation.instance.canUseSlotBar = true;

            isActive = false;
            canHit = false;
            playerController.canMove = true;
            playerController.canRun = true;
            playerIK.activeIK = true;
            playerController.ResetSpeed();

            animator.ResetTrigger("Attack_1");
            animator.ResetTrigger("Attack_2");

            shield.SetActive(false);

            playerController.attack = false;
        }
        else
        {
            fightState = true;
        }
    }

    /// <summary>
    /// Opens the hit window that WeaponDetector closes on the first contact.
    /// </summary>
    void EnableHitbox()
    {
        canHit = true;
    }

    /// <summary>
    /// Clears both attack triggers and the hit window, and re-arms the start and swing sounds.
    /// </summary>
    void FightReset()
    {
        animator.ResetTrigger("Attack_1");
        animator.ResetTrigger("Attack_2");

        playStartSound = true;

        canHit = false;
        canAttack = true;
    }

    void PlaySound(int index)
    {
        if (!isActive) return;
        AudioClip clip = swingSounds[index];
        audioSource.PlayOneShot(clip, 0.25f);
    }

    bool playStartSound = true;
    IEnumerator voiceStart(AudioClip clip)
    {
        playStartSound = false;
        yield return new WaitForSeconds(clip.length);
        playStartSound = true;
    }

    /// <summary>
    /// Forced exit used when the selected item stops being a Weapon or breaks; unlike DisableFight
    /// it ignores a running attack animation and resets fightState to false.
    /// </summary>
    public void DisableFightMode()
    {
        if (!isActive) return;
        fightState = false;

        PlayerInventoryNavigation.instance.canUseSlotBar = true;

        isActive = false;
        canHit = false;
        playerController.canMove = true;
        playerController.canRun = true;
        playerIK.activeIK = true;
        playerController.ResetSpeed();

        animator.ResetTrigger("Attack_1");
        animator.ResetTrigger("Attack_2");

        shield.SetActive(false);

        playerController.attack = false;
    }

    bool fightState;
    void StartFight()
    {
        if (player.GetButtonDown("FightMode"))
        {
            // Dead players can't toggle, and fightState is left unchanged.
            if (PlayerStats.instance.isDead) return;

            fightState = !fightState;

            if (fightState)
                EnableFight();
            else
                DisableFight();
        }
    }

    bool CheckItem()
    {
        int slotID = inventoryBar.selectedSlotID;
        return ItemManager.CheckItemType(slotID, typeof(Weapon));
    }

    /// <summary>
    /// Reached through the inventory and slot callbacks. While a Weapon stays selected it keeps
    /// running and IK off and refreshes the item's IK settings; otherwise it leaves the stance.
    /// </summary>
    void RefreshFightMode()
    {
        if (!isActive) return;

        if (CheckItem())
        {
            playerController.canRun = false;
            playerIK.activeIK = false;

            // Refresh Item equipment
            playerIK.RefreshItemSettings();
        }
        else DisableFightMode();
    }
}
