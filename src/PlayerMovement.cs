/*
 * Moves a CharacterController horizontally from the Movement action, using sprintSpeed while
 * Sprint reads exactly 1, and hands jumps to GravityForCharController on the same object. Awake
 * must create the Controls before OnEnable binds and enables the Movement, Sprint and Jump
 * actions, and OnDisable turns them off again.
 */
using UnityEngine;
using UnityEngine.InputSystem;


public class PlayerMovement : MonoBehaviour
{
	[SerializeField]
	private Camera mainCamera;
	[SerializeField]
	private float normalSpeed;
	[SerializeField]
	private float sprintSpeed;
	[SerializeField]
	private float jumpPower;

	private float speed;

	private CharacterController charController;
	
    private Controls controls;
	private InputAction movement;
	private InputAction sprint;

	private void Awake()
    {
		controls = new Controls();
    }

    private void OnEnable()
    {
		movement = controls.Player.Movement;
		movement.Enable();

		sprint = controls.Player.Sprint;
		sprint.Enable();

		controls.Player.Jump.performed += context => DoJump();
		controls.Player.Jump.Enable();
    }

    private void OnDisable()
    {
		movement.Disable();
		sprint.Disable();
		controls.Player.Jump.Disable();
	}

    void Start()
	{
		charController = GetComponent<CharacterController>();
	}

	void Update()
	{
		if ( sprint.ReadValue<float>() == 1)
		{
			speed = sprintSpeed;
		}
		else
		{
			speed = normalSpeed;
		}
		float valX = movement.ReadValue<Vector2>().x * speed;
		float valZ = movement.ReadValue<Vector2>().y * speed;
		// The constant -1 in Y keeps pressing the controller down; with input (1,1) and speed 5,
		// (5,-1,5) is clamped to about (3.5,-0.7,3.5).
		Vector3 moveVector = new Vector3(valX, -1, valZ);
		moveVector = Vector3.ClampMagnitude(moveVector, speed);
		moveVector *= Time.deltaTime;
		moveVector = transform.TransformDirection(moveVector);

		charController.Move(moveVector);

		// Falling below y = -100 puts the player back at the origin.
		if(transform.position.y < -100)
        {
			transform.position = new Vector3(0, 0, 0);
        }
	}

	void DoJump()
    {
		GetComponent<GravityForCharController>().DoJump(jumpPower);
	}
}   
