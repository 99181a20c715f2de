/*
 * Swaps a mesh for its children while anything is inside its trigger. A count of overlapping
 * colliders shows the children and hides the mesh on the first entry, and reverses this when the
 * count returns to zero. Game start clears the count and restores the mesh.
 */
using UnityEngine;

public class IceModule:MonoBehaviour
{
	private int collidersInTouch = 0;
	
	private void Awake()
	{
		SwitchChildrenState(false);
		gameObject.collider.enabled = true;
		turnOn();
		GameManager.OnGameStart += OnGameStart;
	}
	
	private void OnDestroy()
	{
		GameManager.OnGameStart -= OnGameStart;
	}
	
	private void OnGameEnd(bool win)
	{
		GameManager.OnGameStart -= OnGameStart;
	}
	
	private void OnGameStart()
	{
		collidersInTouch = 0;
		SwitchChildrenState(false);
		turnOn();
	}
	
	public void turnOn()
	{
		gameObject.GetComponent<MeshRenderer>().enabled = true; 
	}
	
	public void turnOff()
	{
		gameObject.GetComponent<MeshRenderer>().enabled = false; 
	}
	
	public void SwitchChildrenState(bool switchTo)
	{
		foreach (Transform child in transform)
		{
		    child.gameObject.SetActive(switchTo);
		}	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(++collidersInTouch == 1)
		{
			SwitchChildrenState(true);
			turnOff();
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(--collidersInTouch == 0)
		{
			SwitchChildrenState(false);
			turnOn();
		}
	}
}
