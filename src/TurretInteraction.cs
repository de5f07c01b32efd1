/*
 * Powered turret that aims at and shoots its current target. Start builds a child trigger sphere
 * of radius viewRadius that holds a reference to this turret. Each frame, Update eases the top
 * back to rest when idle. With a target and energy, it turns toward the target and fires when
 * there is a clear line of sight and the cooldown is over. Each shot takes energy through the
 * EnergyUser component, and the bolt icon shows when energy is gone.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;

public class TurretInteraction : Interactable, IEnergyUser
{
    [Space(10)]
    public GameObject boltIcon;
    public Transform turretTop;
    public Transform raycastPoint;
    public ParticleSystem shotParticle;
    public AudioClip[] shotSounds;
    public int damage;
    public float viewRadius = 6f;
    public float rotationSpeed = 2f;
    public float shotTime = 1.5f;
    private bool nextShot = true;
    [Space(10)]
    public Collider currentTarget;

    private EnergyUser energy;
    private Renderer turretRenderer;
    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();

        // The shot particle carries the damage value through its AttackInfo.
        shotParticle.GetComponent<AttackInfo>().damage = damage;
        energy = GetComponent<EnergyUser>();
        turretRenderer = turretTop.GetComponent<Renderer>();
        CreateViewTrigger();
    }

    private void Update()
    {
        SetDefaultRotation();
        if (currentTarget == null || !energy.hasEnergy) return;
        RotateToTarget(currentTarget.transform.position);
        Shot();
    }

    public override void Interaction()
    {
        base.Interaction();
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    void IEnergyUser.GetEnergy(EnergyUser energy)
    {
        if (!energy.hasEnergy)
            boltIcon.SetActive(true);
        else
            boltIcon.SetActive(false);
    }

    void Shot()
    {
        if (IsEnemyVisible(currentTarget) && energy.hasEnergy && nextShot)
        {
            if (energy.hasEnergy)
                StartCoroutine(ShotCoroutine());
        }
    }

    IEnumerator ShotCoroutine()
    {
        // nextShot blocks further shots until shotTime, 1.5 seconds by default, has passed.
        nextShot = false;
        shotParticle.Play();
        if (shotSounds.Length > 0)
        {        
            // Integer Random.Range excludes the upper bound, so every index drawn is valid.
            int id = Random.Range(0, shotSounds.Length);
            audioSource.PlayOneShot(shotSounds[id]);
        }
        energy.TakeEnergyInstant();
        yield return new WaitForSeconds(shotTime);
        nextShot = true;
    }

    bool IsEnemyVisible(Collider collider)
    {
        Vector3 direction = collider.bounds.center - raycastPoint.position;
        // The target counts as visible only if the first hit within 20 units on layers 10 to 13 is
        // the target itself; anything on those layers in between blocks the shot.
        var layerMask = (1 << 10) | (1 << 11) | (1 << 12) | (1 << 13);
        if (Physics.Raycast(raycastPoint.position, direction, out RaycastHit hit, 20f, layerMask) && hit.collider == collider)
        {
            return true;
        }
        return false;
    }

    public void RotateToTarget(Vector3 targetPosition)
    {
        var lookPos = (targetPosition - turretTop.position).normalized;
        lookPos.y = 0;
        var rotation = Quaternion.LookRotation(lookPos);
        // Covers a fraction of the remaining turn each frame; at 60 fps and speed 2, that is about
        // 3 percent.
        turretTop.rotation = Quaternion.Lerp(turretTop.rotation, rotation, Time.deltaTime * rotationSpeed);
    }

    void SetDefaultRotation()
    {
        if (currentTarget != null || !turretRenderer.isVisible) return;
        // Stops once the top's world yaw truncates to 0. The easing is skipped while the turret
        // has a target or is off screen.
        if ((int)turretTop.transform.rotation.eulerAngles.y < 1) return;
        turretTop.rotation = Quaternion.Lerp(turretTop.rotation, transform.rotation, Time.deltaTime * rotationSpeed);
    }

    void CreateViewTrigger()
    {
        GameObject viewTrigger = new GameObject("ViewTrigger");
        viewTrigger.transform.SetParent(transform, false);
        viewTrigger.AddComponent<SphereCollider>().radius = viewRadius;
        viewTrigger.GetComponent<SphereCollider>().isTrigger = true;
        viewTrigger.layer = 23;
        viewTrigger.AddComponent<TurretViewTrigger>().turret = this;
        // A kinematic Rigidbody without gravity lets the trigger report contacts while staying
        // fixed to the turret.
        var rb = viewTrigger.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.useGravity = false;
    }

}
