/*
 * Shows the chosen boosters in a fixed set of child card panels. CreateSelectedBooster must run
 * first, because it collects the panels in order and gives each its button index, and
 * UpdateSelectedBooster then walks that list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Service;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.SharedData;
using solvoLix.View;

public class ZZVRP_SelectedBooster : ZZViewReceiverPanel 
{
	private List<GameObject> selectedBoosters = new List<GameObject>();

	public ZZVRP_SelectedBooster()
	{
	}

	public void CreateSelectedBooster(Hashtable _parameter)
	{
		for (int count = 0; count < this.transform.childCount; count++)
		{
			// Children must be named "CardPanel_01", "CardPanel_02" and so on, one name per child.
			Transform child = this.transform.Find("CardPanel_" + (count + 1).ToString("00"));
			child.GetComponent<ZZTk2dGUIEventSenderScrollListButtonClick>().SetButtonIndex(count);
			selectedBoosters.Add(child.gameObject);
		}
	}

	public void UpdateSelectedBooster(Hashtable _parameter) 
	{
		List<Hashtable> boosterList = _parameter["selectedBoosterView"] as List<Hashtable>;
		for (int count = 0; count < selectedBoosters.Count; count++)
		{
			// Panels past the end of the booster list are hidden: with five panels and three
			// boosters, panels 0 to 2 show cards and panels 3 and 4 go inactive.
			if (boosterList.Count <= count)
			{
				selectedBoosters[count].SetActive(false);
			}
			else
			{
				selectedBoosters[count].SetActive(true);
				selectedBoosters[count].SendMessage("ShowCard", boosterList[count]);
			}
		}
	}
}
