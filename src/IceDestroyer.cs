/*
 * Reacts to the boat touching ice. A collision with a layer-26 object pushes the ship up at the
 * first contact point, 10000 for selectedCar 0 or 1 and 2500 otherwise. After a one-second wait it
 * adds the level's ice damage to the GUI toughness bar and plays a random breaking sound. While
 * any contact lasts the ship gets fixed drag and the boat's iceContactPithModifier is 1, and exit
 * sets it to 0. Game start fills the bar, a continue refills it to 0.75, and game end removes all
 * three subscriptions.
 */
using System.Collections;
using UnityEngine;

public class IceDestroyer:MonoBehaviour
{
	public GameObject ship;
	public AudioSource[] breakingSound;
	
	private BoatControl boatControl;
	private bool bump;
	private float iceDamage;
	
	private void Awake()
	{
		GameManager.OnGameStart += OnGameStart;
		GameManager.OnResumeFromContinue += OnResumeFromContinue; 
		GameManager.OnGameEnd += OnGameEnd; 
		
		// This is read once in Awake, so a later change of currentLevel does not reach this
		// component.
		iceDamage = GameManager.instance.levelIceDamage[GameManager.instance.currentLevel];
	}
	
	private void OnGameStart()
	{
		ResetToughnessBar(1);
	}
	
	private void OnResumeFromContinue()
	{
		ResetToughnessBar(0.75f);
	}
	
	private void OnGameEnd(bool win)
	{
		GameManager.OnGameStart -= OnGameStart;
		GameManager.OnResumeFromContinue -= OnResumeFromContinue;
		GameManager.OnGameEnd -= OnGameEnd;
	}
	
	private void Start()
	{
		bump = true;	
		boatControl = ship.GetComponent<BoatControl>();	
	}
	
	void OnCollisionStay(Collision collision)
	{
		ship.rigidbody.drag = 0.35f;
		ship.rigidbody.angularDrag = 1;

		boatControl.iceContactPithModifier = 1f;

	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.layer == 26)
		{
			StartCoroutine(BumpOnCollision(collision));
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		boatControl.iceContactPithModifier = 0;
	}
	
	IEnumerator BumpOnCollision(Collision collision)
	{
		// bump is a one-second lockout, so a collision while it is false starts a coroutine that
		// does nothing.
		if(bump)
		{
			bump = false;
			if(GameManager.instance.selectedCar == 0 || GameManager.instance.selectedCar == 1)
			{
				ship.rigidbody.AddForceAtPosition(Vector3.up * 10000, collision.contacts[0].point);
			}
			else
			{
				ship.rigidbody.AddForceAtPosition(Vector3.up * 2500, collision.contacts[0].point);
			}

			yield return new WaitForSeconds(1);
			bump = true;

			// The damage lands after the wait and is added as given, so its sign decides whether
			// the bar drains.
			AddToToughnessBar(iceDamage);

			if(!GameManager.instance.settings.muteFX)
			{
				breakingSound[Random.Range(0, breakingSound.Length)].Play();
			}
		}
	}
	
	void ResetToughnessBar(float fillRate)
	{
		GUIController.instance.toughnessBar.fillAmount = fillRate;
	}
	
	void AddToToughnessBar(float amount)
	{
		GUIController.instance.toughnessBar.fillAmount += amount;
		
		//if game over
		if(GUIController.instance.toughnessBar.fillAmount <= 0 && GameManager.instance.selectedMode != GameManager.GameModes.baby)
		{
			GameManager.instance.ShowContinue(false);
		}
	}
}
