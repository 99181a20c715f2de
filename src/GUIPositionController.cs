using UnityEngine;

/// <summary>
/// Runs in edit mode too, so Start places the GUI in the editor as well. The GUI sits one unit in
/// front of the camera, shifted by PositionOffset along the camera's own right, up and forward
/// axes.
/// </summary>
[AddComponentMenu("GUI/GUIPositionController")]
[ExecuteInEditMode]
public class GUIPositionController:MonoBehaviour{
	
	/// <summary>
	/// The gUI camera.
	/// </summary>
	public Camera guiCamera;
	
	/// <summary>
	/// The position offset. Serves  like an offset  to the GUI
	/// </summary>
	public Vector3 PositionOffset = Vector3.zero;
	
	// Use this for initialization. 
	void Start () {
		if(guiCamera == null)
		{
			guiCamera = Camera.main;
		}
		
		Vector3 current_position = guiCamera.transform.position;
		
		//Move the GUI into the screen
		current_position += guiCamera.transform.forward;
		
		// Assign the new position without offset
		transform.position = current_position;
		
		// Update the elements positions to match the one we defined above
		HudElementController[] hudElements = GetComponentsInChildren<HudElementController>();
		foreach(HudElementController hudItem in hudElements)
		{
			hudItem.UpdateElement();
		}
		
		
		// Define new controller position
		SetControllerPosition();
		
	}
	
	void Update () {
	}
	
	public void SetControllerPosition()
	{
		UpdateController();
		
		// Parenting after positioning keeps the computed placement and makes the GUI follow the
		// camera from then on.
		transform.parent = guiCamera.transform;
		
	}
	
	
	public void UpdateController()
	{
		
		if(guiCamera != null)
		{	
			Vector3 current_position = guiCamera.transform.position;
			
			current_position += guiCamera.transform.forward;
			
			current_position += 
				(PositionOffset.x) * guiCamera.transform.right +
                (PositionOffset.y) * guiCamera.transform.up +
                (PositionOffset.z) * guiCamera.transform.forward;
			
			transform.position = current_position;
			
			// Looking at a point behind itself turns the GUI's forward opposite to the camera's
			// forward, so its front faces the camera.
			transform.LookAt(
				transform.position - guiCamera.transform.forward,
				guiCamera.transform.up);
			
		}
	}
	
}
