/*
 * Drives the player's movement, facing and locomotion animation each frame through a
 * CharacterController. Update reads raw axes from input player 0. With mouse and keyboard, the
 * input is rotated by the camera yaw into a world direction; the body moves along it and turns
 * toward the cursor's projected point. With a gamepad, the body turns toward the stick direction
 * and moves along its own forward. Both paths ease currentSpeed toward a target and add gravity,
 * and AnimationSettings turns currentSpeed into blend parameters. canMove and canRotate gate
 * control, and they stay off during the stand-up intro when there is no save path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class PlayerController : MonoBehaviour 
{

	private Animator animator;
	private CharacterController controller;
	private Transform cameraTransform;

	public float walkSpeed = 1.9f;
	public float runSpeed = 3.5f;
	public float gravity = -12f;
	public float rotationSpeed = 7f;
	public float smoothStop = 1f;
	public float turnSmoothTime = 0.2f;
	public float smoothDir = 15f;
	public float smoothRotStop = 1f;
	public float rotMovementSpeed = 3f;
	public float rotMovementSmoothTime = 10f;
	[Header("Controler Settings")]
	public bool canMove = false;
	public bool canRotate = false;
	public bool isMoving = false;
	public bool canRun = false;
	public bool constantRun = false;
	public float walkAnimPercent = 0.5f;
	private float speedSmoothTime = 0.1f;
	/// <summary>
	/// Looks up input player 0 on every access instead of caching it.
	/// </summary>
	private Player player { get { return ReInput.players.GetPlayer(0); } }

	[HideInInspector]
	public bool attack = false;

	Quaternion previousRotation;
	Vector3 angularVelocity = Vector3.zero;

	private Vector3 targetMoveDir = Vector3.zero;

	[Space(10)]
	[Header("Head Rotation Settings")]
	public float dampTime = 0.2f;
	public float angularMultiplier = 0.25f;
	public float layerSpeedTransition = 1;
	[Range(0, 1)]
	public float maxLayerWeight = 1;
	float currentLayerWeight;

	private float speedSmoothVelocity;
	private float turnSmoothVelocity;
	private float currentSpeed;
	private float velocityY;
	private float currentSpeedDownturn;
	private float currentRotationSpeed;

	public static PlayerController instance;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		currentRotationSpeed = rotationSpeed;
		// Forces normal game speed whenever this player starts.
		Time.timeScale = 1f;
		animator = GetComponent<Animator>();
		controller = GetComponent<CharacterController>();

		cameraTransform = Camera.main.transform;

		// Without a save path the stand-up intro runs; otherwise the screen fades in and control
		// is given at once.
		if(SaveSystem.savePath == null)
		{
			StartCoroutine(GameStartCoroutine());
		}
		else
		{
			FadeManager.instance.ShowFadeOut();
			canMove = true;
			canRotate = true;
		}
	}

	IEnumerator GameStartCoroutine()
	{
		FadeManager.instance.playerGUI.SetActive(false);
		FadeManager.instance.ShowFadeOut();
		yield return new WaitForSeconds(0.3f);
		animator.SetTrigger("StandUp");
		// Control stays off for the 4.1 s stand-up, after which the tutorial messages, spawner
		// refresh and current quest notice follow.
		canRotate = false;
		canMove = false;
		yield return new WaitForSeconds(4.1f);
		TutorialManager.instance.ShowMessage("Start01");
		TutorialManager.instance.ShowMessage("Start02");
		canMove = true;
		canRotate = true;
		FadeManager.instance.playerGUI.SetActive(true);

		SpawnerManager.instance.RefreshSpawners();
		QuestNotification.instance.AddMessage(QuestType.New, QuestManager.instance.currentQuest);
	}

	void Update()
	{
		// A disabled CharacterController halts the whole of Update, including head rotation and
		// animator parameters.
		if(!controller.enabled)
		{
			return;
		}

		SetHeadRotation();

		// The gamepad gets faster animator damping (0.1 s) than mouse and keyboard (0.3 s).
		speedSmoothTime = ControllerSettings.instance.useGamepad ? 0.1f : 0.3f;
		
		Vector2 inputDir = new Vector2(player.GetAxisRaw("Horizontal"), player.GetAxisRaw("Vertical"));
		Vector2 worldDir;
		bool running;

		if(!ControllerSettings.instance.useGamepad)
		{
			Vector3 dir = new Vector3(inputDir.x, 0f, inputDir.y);

			// Rotating by camera yaw makes forward input mean away from the camera, e.g. at yaw 90
			// the input (0,1) becomes world (1,0).
			dir = Quaternion.AngleAxis(Camera.main.transform.eulerAngles.y, Vector3.up) * dir;

			Vector2 worldDirection = new Vector2(dir.x, dir.z);
			worldDir = worldDirection.normalized;
		}
		else
		{
			worldDir = inputDir.normalized;

			if(worldDir != Vector2.zero && canMove)
			{
				// Atan2(x, y) measures the stick angle from forward, so (1,0) gives 90 degrees,
				// and the camera yaw is then added; SmoothDampAngle eases the turn over
				// turnSmoothTime.
				float targetRotation = Mathf.Atan2(worldDir.x, worldDir.y) * Mathf.Rad2Deg + cameraTransform.eulerAngles.y;
				transform.eulerAngles = Vector3.up * Mathf.SmoothDampAngle(transform.eulerAngles.y, targetRotation, ref turnSmoothVelocity, turnSmoothTime);
			}
		}

		// isMoving comes from raw input, so it is true even while canMove is false.
		isMoving = (inputDir.x != 0 || inputDir.y != 0) ? true : false;
		running = (player.GetButton("Run") || constantRun) && canRun ? true : false;
		
		if(!ControllerSettings.instance.useGamepad)
		{
			Movement(running, worldDir);
			PlayerRotation();
		}
		else
		{
			MovementGamepad(running, worldDir);	
		}
		
		AnimationSettings(running, worldDir);
	}

	private void MovementGamepad(bool running, Vector2 inputDir)
	{
		if(!canMove)
		{
			SmoothStopping(inputDir);
			return;
		}

		float targetSpeed = ((running ? runSpeed : walkSpeed) * inputDir.magnitude);

		// 1 - exp(-12.5 dt) gives frame-rate independent easing; at 60 fps about 19 percent of the
		// gap closes each frame.
		currentSpeed = Mathf.Lerp(currentSpeed, targetSpeed, 1 - Mathf.Exp(-12.5f * Time.deltaTime));

		// Gravity accumulates in velocityY and is zeroed only after a move that ends grounded.
		velocityY += gravity * Time.deltaTime;

		Vector3 velocity = transform.forward * currentSpeed + Vector3.up * velocityY;

		controller.Move (velocity * Time.deltaTime);
		if(controller.isGrounded)
		{
			velocityY = 0;
		}
	}

	private void Movement(bool running, Vector2 inputDir)
	{
		if(!canMove)
		{
			SmoothStopping(inputDir);
			return;
		}

		float targetSpeed = ((running ? runSpeed : walkSpeed) * inputDir.magnitude);

		// Slows the player while the body lags behind the cursor, e.g. a 90 degree gap gives 0.5;
		// with rotMovementSpeed 3 and runSpeed 3.5 that removes 0.5 / 3 * 3.5 ≈ 0.58, eased in at
		// rotMovementSmoothTime.
		float rotationMultiplier = GetRotationMultiplier() * targetSpeed;

		currentSpeedDownturn = Mathf.Lerp(currentSpeedDownturn, rotationMultiplier, Time.deltaTime * rotMovementSmoothTime);

		targetSpeed = targetSpeed - currentSpeedDownturn;

		currentSpeed = Mathf.Lerp(currentSpeed, targetSpeed, 1 - Mathf.Exp(-12.5f * Time.deltaTime));

		velocityY += gravity * Time.deltaTime;

		Vector3 inputDirection = new Vector3(inputDir.x, 0.0f, inputDir.y);

		// Lerping the direction separately makes turns curve rather than snap; mid-turn its length
		// falls below 1, which briefly lowers the actual speed.
		targetMoveDir = Vector3.Lerp(targetMoveDir, inputDirection, Time.deltaTime * smoothDir);

		Vector3 velocity = targetMoveDir * currentSpeed + Vector3.up * velocityY;

		controller.Move (velocity * Time.deltaTime);
		if(controller.isGrounded)
		{
			velocityY = 0;
		}
	}

	private void PlayerRotation()
	{
		if(!canRotate)
		return;

		// While attack is set, rotation speed eases toward zero at smoothRotStop instead of
		// dropping at once.
		float targetRotationSpeed = attack ? 0 : rotationSpeed;
		currentRotationSpeed = Mathf.Lerp(currentRotationSpeed, targetRotationSpeed, Time.deltaTime * smoothRotStop);

		Vector3 mousePos = Input.mousePosition;
		// The depth passed is the camera's height above the player, and y is then set to the
		// player's height so that only yaw changes.
		mousePos = Camera.main.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, cameraTransform.position.y - transform.position.y));
		mousePos.y = transform.position.y;

		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(mousePos - transform.position), currentRotationSpeed * Time.deltaTime);

		Debug.DrawLine(transform.position, mousePos);
	}

	private void SmoothStopping(Vector2 inputDir)
	{
		// Runs whenever canMove is false; speed decays toward zero along the current input, and
		// velocityY is applied but not advanced.
		currentSpeed = Mathf.Lerp(currentSpeed, 0, Time.deltaTime * smoothStop);

		Vector3 velocity = new Vector3(inputDir.x, 0.0f, inputDir.y) * currentSpeed + Vector3.up * velocityY;

		controller.Move (velocity * Time.deltaTime);
	}

	void StartMove()
	{
		canMove = true;
		canRotate = true;
	}

	public void ResetSpeed()
	{
		// Caps speed at 0.5 without raising it, e.g. 3.2 becomes 0.5 and 0.2 stays 0.2.
		currentSpeed = Mathf.Clamp(currentSpeed, 0, 0.5f);
	}

	private void AnimationSettings(bool running, Vector2 inputDir)
	{
		if(!ControllerSettings.instance.useGamepad)
		{
			var inputDirection = new Vector3(inputDir.x, 0f, inputDir.y);

			// Rotates the world direction into the body's frame, so VelocityX is strafe and
			// VelocityY is forward relative to the facing.
			inputDirection = Quaternion.Euler(0, -transform.rotation.eulerAngles.y, 0) * inputDirection;

			// Values are speed fractions: full runSpeed while running gives 1, and full walkSpeed
			// while walking gives walkAnimPercent.
			float velocityX = running ? ( currentSpeed / runSpeed ) * inputDirection.x : ( currentSpeed / walkSpeed ) * inputDirection.x * walkAnimPercent;
			float velocityY = running ? ( currentSpeed / runSpeed ) * inputDirection.z : ( currentSpeed / walkSpeed ) * inputDirection.z * walkAnimPercent;
			
			animator.SetFloat("VelocityX", velocityX, speedSmoothTime, Time.deltaTime);
			animator.SetFloat("VelocityY", velocityY, speedSmoothTime, Time.deltaTime);
		}
		else
		{
			float velocityY = running ? ( currentSpeed / runSpeed ) : ( currentSpeed / walkSpeed ) * walkAnimPercent;
			
			animator.SetFloat("VelocityY", velocityY, speedSmoothTime, Time.deltaTime);
			// Gamepad movement is always forward, so the sideways blend is set to 0 with no
			// damping.
			animator.SetFloat("VelocityX", 0);
		}
	}

	private float GetRotationMultiplier()
	{
		if(rotMovementSpeed == 0)
			return 0;

		Vector3 mousePos = Input.mousePosition;
		mousePos = Camera.main.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, cameraTransform.position.y - transform.position.y));
		mousePos.y = transform.position.y;

		var newRot = Quaternion.LookRotation ( mousePos - transform.position);

		float mouseRot = newRot.eulerAngles.y;

		// Wraps the yaw gap into 0 to 180 degrees and scales it to 0 to 1, e.g. a 270 gap becomes
		// 90 and gives 0.5, before dividing by rotMovementSpeed.
		return ( Mathf.Abs( (Mathf.Abs (transform.eulerAngles.y - mouseRot) + 180) % 360 - 180) / 180) / rotMovementSpeed;
	}

	private void SetHeadRotation()
	{
		// Head-turn layer 5 fades in only while the player can both move and run, using unscaled
		// time.
		bool active = canMove && canRun;

		float targetLayerWeight = active ? maxLayerWeight : 0;
		currentLayerWeight = Mathf.Lerp(currentLayerWeight, targetLayerWeight, Time.unscaledDeltaTime * layerSpeedTransition);

		animator.SetLayerWeight(5, currentLayerWeight);

		if(!active)
		return;

		// previousRotation updates only while the layer is active, so this is the rotation change
		// since the last active frame.
		var newLocalRotation = transform.rotation * Quaternion.Inverse(previousRotation);
		previousRotation = transform.rotation;

		float angle;
		Vector3 axis;
		newLocalRotation.ToAngleAxis(out angle, out axis);
		// ToAngleAxis yields degrees; after conversion to radians and division by frame time, this
		// is radians per second, e.g. 2 rad/s times 0.25 gives 0.5 after the clamp to -1..1.
		angle *= Mathf.Deg2Rad;

		angularVelocity = (1.0f / Time.deltaTime) * angle * axis;

		float newAngularVelocityY = Mathf.Clamp(angularVelocity.y * angularMultiplier, -1.0f, 1.0f);

		// A NaN result is replaced with 0 before it reaches the animator.
		newAngularVelocityY = float.IsNaN(newAngularVelocityY) ? 0 : newAngularVelocityY;

		animator.SetFloat("rot", newAngularVelocityY, dampTime, Time.deltaTime);
	}
}
