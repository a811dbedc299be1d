/*
 * Locks and hides the cursor, then each frame turns the object with the mouse about one axis
 * chosen by axes: yaw for mouseX, or clamped pitch for mouseY.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour
{

	[SerializeField]
	private RotationAxes axes;
	[SerializeField]
	private float sensativityHor = 5f, sensativityVert = 5f;
	[SerializeField]
	private float minAngle = -90f, maxAngle = 90f;
	private float verticalRot;

	void Start()
    {
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
	}

    void Update()
	{
		if(axes == RotationAxes.mouseX)
        {
			transform.Rotate(0f, Input.GetAxis("Mouse X") * sensativityHor, 0f);
        }
        else if(axes ==RotationAxes.mouseY)
        {
			// Subtracting makes an upward mouse move tilt the view upward.
			verticalRot -= Input.GetAxis("Mouse Y") * sensativityVert;
			verticalRot = Mathf.Clamp(verticalRot, minAngle, maxAngle);
			transform.localEulerAngles = new Vector3(verticalRot, transform.localEulerAngles.y, 0f);
		}
	}

	private enum RotationAxes
    {
		mouseXAndY,
		mouseX,
		mouseY
    }
}
