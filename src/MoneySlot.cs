/*
 * Shows the money count from the agent's InvDatabase, using the image in child 0 and the text in
 * child 1. RealStart or RealStartB must set the database before LateUpdateMoneySlot runs, and
 * LateUpdateMoneySlot rewrites the text only when the count changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneySlot : MonoBehaviour
{
	private GameController gc;
	public InvItem item;
	public Agent agent;
	public InvDatabase database;
	public InvInterface invInterface;
	private Image itemImage;
	private Text moneyText;
	public int previousMoneyCount;

	private void Awake()
	{
		gc = GameController.gameController;
		itemImage = gameObject.transform.GetChild(0).GetComponent<Image>();
		moneyText = gameObject.transform.GetChild(1).GetComponent<Text>();
		// A start value the count is unlikely to equal, so the first update writes the text.
		previousMoneyCount = 99999;
	}
	private void Start()
	{
	}
	public void RealStart()
	{
		try
		{
			// Without a NonClickableGUI parent, the exception is swallowed and agent keeps its
			// existing value, which the next lines then use.
			agent = transform.GetComponentInParent<NonClickableGUI>().agent;
		} catch
		{
		}
		database = agent.GetComponent<InvDatabase>();
		invInterface = agent.mainGUI.invInterface;
	}
	public void RealStartB()
	{
		try
		{
			// For an agent that is already assigned; a failure is logged instead of thrown.
			database = agent.GetComponent<InvDatabase>();
			invInterface = agent.mainGUI.invInterface;
		} catch
		{
			Debug.LogError("Couldn't Get MoneySlot");
		}
	}
	public void LateUpdateMoneySlot()
	{
		if (gc.gameEventsStarted == false)
		{
			return;
		}
		if (database.money != null)
		{
			item = database.money;
			if (item.invItemCount != previousMoneyCount)
			{
				moneyText.text = item.invItemCount.ToString();
				previousMoneyCount = item.invItemCount;
			}
		} else
		{
			// With no money item, the image is hidden and "0" is written only once.
			item = null;
			if (itemImage.enabled)
			{
				itemImage.enabled = false;
			}
			if (previousMoneyCount != 0)
			{
				moneyText.text = "0";
				previousMoneyCount = 0;
			}
		}
	}
}
