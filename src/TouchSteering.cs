using UnityEngine;

/// <summary>
/// The driver's controls: the turn buttons move steerValue toward their side, faster with a higher
/// sensitivity; the "Vertical" axis gives gas above 0 and brake below.
/// </summary>
public class TouchSteering : SingletonBehaviour<TouchSteering>
{
	[HideInInspector]
	public bool turnLeft, turnRight;
	[HideInInspector]
	public float steerValue, gasValue, breakValue;

	void Update()
	{
		float target = (turnRight ? 1f : 0f) - (turnLeft ? 1f : 0f);
		// Sensitivity 0..10 turns the wheel from 1 to 6 full sides a second.
		float step = (1f + 0.5f * GameManager.instance.settings.sensitivity) * Time.deltaTime;
		steerValue += Mathf.Clamp(target - steerValue, -step, step);
		float vertical = Input.GetAxis("Vertical");
		gasValue = Mathf.Clamp01(vertical);
		breakValue = Mathf.Clamp01(-vertical);
	}
}
