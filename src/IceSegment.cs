/*
 * An ice piece that stores its start pose and adds a kinematic, convex mesh collider and rigidbody
 * of mass 500. When something on layer 27 hits it, it turns dynamic with drag 20. After 2.2
 * seconds it freezes, loses its collider and hides. Game start moves it back to the stored pose
 * and shows it again.
 */
using System.Collections;
using UnityEngine;

public class IceSegment:MonoBehaviour
{
	private Vector3 defaultPosition;
	private Quaternion defaultRotation;
	
	private void Awake()
	{
		defaultPosition = transform.position;
		defaultRotation = transform.rotation;
		GameManager.OnGameStart += OnGameStart;
		
        MeshCollider collider = gameObject.AddComponent<MeshCollider>();
		gameObject.AddComponent<Rigidbody>();
		rigidbody.isKinematic = true;
		rigidbody.mass = 500;
		collider.convex = true;
		gameObject.collider.enabled = true;
	}
	
	private void OnDestroy()
	{
		GameManager.OnGameStart -= OnGameStart;
	}
	
	private void OnGameStart()
	{
		turnUnDead();
	}
	
	private IEnumerator OnCollisionEnter(Collision collision)
	{			
		if(collision.contacts[0].otherCollider.gameObject.layer == 27)
		{
			rigidbody.isKinematic = false;
			rigidbody.drag = 20;
			rigidbody.angularDrag = 20;
		
			yield return new WaitForSeconds(2.2f);
			turnDead();
		}
	}
	
	private void turnDead()
	{
		rigidbody.isKinematic = true;
		gameObject.collider.enabled = false;
		gameObject.GetComponent<MeshRenderer>().enabled = false;
	}
	
	private void turnUnDead()
	{
		transform.position = defaultPosition;
		transform.rotation = defaultRotation;
		gameObject.collider.enabled = true;
		gameObject.GetComponent<MeshRenderer>().enabled = true;
	}
}
