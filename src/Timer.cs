using UnityEngine;

/// <summary>
/// The round's clock on the always-active "Clock" object: game seconds from the start of a round
/// to its end, and the stars the round scored.
/// </summary>
public class Timer : MonoBehaviour
{
	[HideInInspector]
	public float guiTime;
	[HideInInspector]
	public int score;
	bool counting;

	void Awake()
	{
		GUIController.instance.timer = this;
		GameManager.OnGameStart += OnGameStart;
		GameManager.OnGameEnd += OnGameEnd;
	}

	void OnGameStart()
	{
		guiTime = 0f;
		counting = true;
	}

	void OnGameEnd(bool win)
	{
		counting = false;
	}

	public void ContinueCount()
	{
		counting = GameManager.instance.inGame && !GameManager.instance.gameEnded;
	}

	void Update()
	{
		if(counting)
			guiTime += Time.deltaTime;
	}
}
