/*
 * Integrates a vertical speed each frame and moves the CharacterController by it in local space.
 * In the air it accelerates by gravity times gravityTune; on the ground it holds -1 to stay
 * pressed down. A jump adds jumpPower while grounded until ResetJump clears it.
 */
using System.Collections;
using UnityEngine;


public class GravityForCharController : MonoBehaviour
{
	[SerializeField]
	private float gravity = -9.8f;
	private float gravityTune = 3f;
	public float vertSpeed;
	private float deltaVertSpeed;
	private CharacterController charController;

	private void Start()
	{
		charController = GetComponent<CharacterController>();
	}

	// Update is called once per frame
	void Update()
	{
		if (!charController.isGrounded)
		{
			// With the defaults, the speed drops by 29.4 per second every second.
			vertSpeed += gravity * gravityTune * Time.deltaTime;
		}
		else if(deltaVertSpeed > 0)
        {
			vertSpeed += deltaVertSpeed;
		}
		else
		{
			vertSpeed = -1f;
		}
		Vector3 moveVector = new Vector3(0f, vertSpeed, 0f);
		moveVector *= Time.deltaTime;
		moveVector = transform.TransformDirection(moveVector);
		charController.Move(moveVector);
	}

	public void DoJump(float jumpPower)
    {
		deltaVertSpeed = jumpPower;
		StartCoroutine(ResetJump());
    }

	private IEnumerator ResetJump()
    {
		yield return new WaitForSeconds(Time.deltaTime);
		deltaVertSpeed = 0f;
	}
}
