/*
 * When the primary click fires, casts a ray through the centre of the camera's view. If it hits
 * something within maxInteractReachDistance, it calls Sell on the SellFlour or SellBread component
 * chosen by the hit object's tag.
 */
using UnityEngine;


public class InteractionMaster : MonoBehaviour
{

	[SerializeField]
	private float maxInteractReachDistance;

	[SerializeField]
	private Camera cam;

	private Controls controls;

	private void Awake()
    {
		controls = new Controls();
    }
    private void OnEnable()
    {
		controls.Player.PrimaryClick.performed += context => OnClick();
		controls.Player.PrimaryClick.Enable();
    }

    private void OnDisable()
    {
		controls.Player.PrimaryClick.Disable();
    }

    void OnClick()
    {
		Vector3 screenCenter = new Vector3(cam.pixelWidth / 2, cam.pixelHeight / 2, 0f);
		Ray ray = cam.ScreenPointToRay(screenCenter);
		if (Physics.Raycast(ray, out RaycastHit hit, maxInteractReachDistance))
		{
			GameObject hitGo = hit.transform.gameObject;
			// Hits on objects with any other tag do nothing.
			switch (hitGo.tag)
            {
				case "FlourSeller":
					hitGo.GetComponent<SellFlour>().Sell();
					break;
				case "BreadSeller":
					hitGo.GetComponent<SellBread>().Sell();
					break;
			}

		}
	}
}
