/*
 * Quest-choice button that caches its Button, its Image, the Text on its first child and the
 * Quests component in Awake; Start and PressedChoose do nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChooseQuestButton : MonoBehaviour
{
	public GameController gc;
	public GameObject go;
	public Quests quests;
	public Quest quest;
	public Image myImage;
	public Text myText;
	public QuestSheet questSheet;
	public Button button;

	private void Awake()
	{
		myText = transform.GetChild(0).GetComponent<Text>();
		gc = GameController.gameController;
		go = gameObject;
		quests = gc.scriptObject.GetComponent<Quests>();
		myImage = GetComponent<Image>();
		button = GetComponent<Button>();
	}

	private void Start()
	{
		
	}

	public void PressedChoose()
	{
		
	}
}
