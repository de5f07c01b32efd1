/*
 * Plays footstep sounds, spawns sand footprints and toggles run dust from the character's
 * animation. Each frame it raycasts down to classify the ground. It then reads the left and right
 * foot curves from the run or walk set, chosen by the Run button, and fires a step when a curve
 * changes sign: left on a rise through zero, right on a fall. A step on sand spawns a pooled
 * footprint, shod or bare according to PlayerArmor.hasShoes. A sound plays only while movement
 * input is held and the footstepTime cooldown has passed. Run particles follow the VelocityX and
 * VelocityY values that PlayerController writes to the animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerFootsteps : MonoBehaviour
{

	public enum LegType
	{
		Left,
		Right
	}

	public enum TerrainType
	{
		Grass,
		Metal,
		Sand,
		Water
	}

	[Range(0, 1)]
	public float footstepTime = 0.1f;
	public Transform leftFoot;
	public Transform rightFoot;

	[Header("Run Particles")]
	public ParticleSystem forestRunParticle;
	public ParticleSystem desertRunParticle;

	[Space(10)]

	public AudioClip[] grassFootsteps;
	public AudioClip[] sandFootsteps;
	public AudioClip[] metalFootsteps;
	public AudioClip[] waterFootsteps;
	/// <summary>
	/// Cleared by footstepLimit for footstepTime after each sound.
	/// </summary>
	private bool canPlay = true;

	private AudioSource audioSource;
	private Animator animator;
	private ObjectPooler objectPooler;

	/// <summary>
	/// Each current/last pair belongs to one animator curve and lets SingleStep spot a sign change
	/// between frames.
	/// </summary>
	private float currentFootstepLeft;
	private float lastFootstepLeft;

	private float currentFootstepRight;
	private float lastFootstepRight;

	private float currentFootstepWalkLeft;
	private float lastFootstepWalkLeft;

	private float currentFootstepWalkRight;
	private float lastFootstepWalkRight;

	private float velocityX;
	private float velocityY;

	void Start()
	{
		audioSource = GetComponent<AudioSource>();
		animator = GetComponent<Animator>();

		objectPooler = ObjectPooler.instance;
	}

	void Update()
	{
		TerrainType terrainType = RaycastTerrainType();

		// Only the curve pair matching the current mode is read each frame.
		if(Input.GetButton("Run"))
		{
			SingleStep("FootstepLeft", ref currentFootstepLeft, ref lastFootstepLeft, LegType.Left, terrainType);
			SingleStep("FootstepRight", ref currentFootstepRight, ref lastFootstepRight, LegType.Right, terrainType);
		}
		else
		{
			SingleStep("FootstepWalkLeft", ref currentFootstepWalkLeft, ref lastFootstepWalkLeft, LegType.Left, terrainType);
			SingleStep("FootstepWalkRight", ref currentFootstepWalkRight, ref lastFootstepWalkRight, LegType.Right, terrainType);
		}

		SetRunParticle(terrainType);
	}

	private void SetRunParticle(TerrainType terrainType)
	{
		velocityX = Mathf.Abs(animator.GetFloat("VelocityX"));
		velocityY = Mathf.Abs(animator.GetFloat("VelocityY"));

		// Above 0.75 on either axis counts as running; with default settings, full walking maps to
		// 0.5 and stays below it.
		bool isRunning = Mathf.Max(velocityX, velocityY) > 0.75f;

		if(isRunning && terrainType == TerrainType.Grass)
		{
			desertRunParticle.Stop();
			// Checking isPlaying keeps Play from restarting the emission every frame.
			if(!forestRunParticle.isPlaying)
			forestRunParticle.Play();
		}
		else if(isRunning && terrainType == TerrainType.Sand)
		{
			forestRunParticle.Stop();
			if(!desertRunParticle.isPlaying)
			desertRunParticle.Play();
		}
		else
		{
			forestRunParticle.Stop();
			desertRunParticle.Stop();
		}
	}

	private void SingleStep(string curveName, ref float currentFootstep, ref float lastFootstep, LegType leg, TerrainType terrainType)
	{
		currentFootstep = animator.GetFloat(curveName);

		// e.g. last -0.1 and current 0.2 is a left step; a curve that lands exactly on 0 gives no
		// crossing on either frame.
		if(currentFootstep > 0 && lastFootstep < 0 && leg == LegType.Left)
		{
			if(terrainType == TerrainType.Sand)
			{
				// Footprints are made on sand even when no sound plays.
				MakeFootprint(leftFoot);
			}

			if(canPlay && CheckMovement())
			{
				// The cooldown starts before the sound and blocks the other foot for footstepTime.
				StartCoroutine(footstepLimit());
				if(terrainType == TerrainType.Grass) //greenForest
				{
					// Random.Range with int bounds excludes the maximum, so every clip index from
					// 0 to Length - 1 can be picked.
					audioSource.PlayOneShot(grassFootsteps[Random.Range(0, grassFootsteps.Length)]);
				}
				else if(terrainType == TerrainType.Sand) //sandDesert
				{
					audioSource.PlayOneShot(sandFootsteps[Random.Range(0, sandFootsteps.Length)]);
				}
				else if(terrainType == TerrainType.Metal)
				{
					audioSource.PlayOneShot(metalFootsteps[Random.Range(0, metalFootsteps.Length)]);
				}
				else if(terrainType == TerrainType.Water)
				{
					audioSource.PlayOneShot(waterFootsteps[Random.Range(0, waterFootsteps.Length)]);
				}
			}
		}
		else if(currentFootstep < 0 && lastFootstep > 0 && leg == LegType.Right)
		{
			if(terrainType == TerrainType.Sand)
			{
				MakeFootprint(rightFoot);
			}

			if(canPlay && CheckMovement())
			{
				StartCoroutine(footstepLimit());
				if(terrainType == TerrainType.Grass) //greenForest
				{
					audioSource.PlayOneShot(grassFootsteps[Random.Range(0, grassFootsteps.Length)]);
				}
				else if(terrainType == TerrainType.Sand) //sandDesert
				{
					audioSource.PlayOneShot(sandFootsteps[Random.Range(0, sandFootsteps.Length)]);
				}
				else if(terrainType == TerrainType.Metal)
				{
					audioSource.PlayOneShot(metalFootsteps[Random.Range(0, metalFootsteps.Length)]);
				}
				else if(terrainType == TerrainType.Water)
				{
					audioSource.PlayOneShot(waterFootsteps[Random.Range(0, waterFootsteps.Length)]);
				}
			}
		}

		// Stored on every call, so the next frame compares against this frame's value.
		lastFootstep = currentFootstep;
	}

	IEnumerator footstepLimit()
	{
		canPlay = false;
		yield return new WaitForSeconds(footstepTime);
		canPlay = true;
	}

	private void MakeFootprint(Transform foot)
	{
		bool hasShoes = PlayerArmor.instance.hasShoes;
		var position = foot.position;
		// The footprint takes the player's full rotation, including any pitch or roll.
		var rotation = Quaternion.Euler(gameObject.transform.rotation.eulerAngles);

		if(hasShoes)
		{
			objectPooler.Spawn("FootprintShoes", position, rotation);
		}
		else
		{
			objectPooler.Spawn("Footprint", position, rotation);
		}

	}

	private TerrainType RaycastTerrainType()
	{
		RaycastHit hit;
		Vector3 pos = transform.position;
		// The ray starts 5 units above the player so that ground slightly above the pivot is still
		// hit.
		pos.y += 5;
		// Only colliders on layer 8 are hit.
		var layer = 1 << 8;
		if(Physics.Raycast(pos, Vector3.down, out hit, Mathf.Infinity, layer))
		{
			// The Ground tag resolves by current biome: forest gives grass and desert gives sand;
			// no hit, or any other tag or biome, falls back to grass.
			if(hit.transform.tag == "Ground" && hit.transform.tag != "MetalSound" && DayNightCycle.instance.currentBiome == BiomeType.Forest)
			{
				return TerrainType.Grass;
			}
			else if(hit.transform.tag == "Ground" && hit.transform.tag != "MetalSound" && DayNightCycle.instance.currentBiome == BiomeType.Desert)
			{
				return TerrainType.Sand;
			}
			else if(hit.transform.tag == "MetalSound")
			{
				return TerrainType.Metal;
			}
			else if(hit.transform.tag == "WaterSound")
			{
				return TerrainType.Water;
			}
		}
		return TerrainType.Grass;
	}

	private bool CheckMovement()
	{
		// Uses raw axes, so any held direction counts whatever the actual speed is.
		if(Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
		{
			return true;
		}
		return false;
	}

}
