using UnityEngine;

/// <summary>
/// The tutorial panel's text: each round starts from the first text, without the obstacle warning.
/// </summary>
public class TutorialTextController : MonoBehaviour
{
	public UILabel label;
	[HideInInspector]
	public bool hasObstacleWarning;
	string firstText;

	void Awake()
	{
		firstText = label.text;
		GameManager.OnGameStart += OnGameStart;
	}

	void OnGameStart()
	{
		SetText(firstText);
		hasObstacleWarning = false;
	}

	public void SetText(string text)
	{
		label.text = text;
	}

	public string GetText()
	{
		return label.text;
	}

	public void TurnOn()
	{
		GUIController.instance.panelTutorial.SetActive(true);
	}
}
