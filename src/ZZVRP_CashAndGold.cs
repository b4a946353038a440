/*
 * Formats cash and gold amounts from a Hashtable into their labels with digit grouping.
 */
using UnityEngine;
using System.Collections;
using solvoLix.View;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.Scene;

public class ZZVRP_CashAndGold : ZZViewReceiverPanel 
{
	public void UpdateCash(Hashtable _parameter)
	{
		int cash = (int)_parameter ["cash"];
		labels ["Label - CashValue"].Text = cash.ToString("#,##0");   
	}

	public void UpdateGold(Hashtable _parameter)
	{
		int gold = (int)_parameter ["gold"];
		labels ["Label - GoldValue"].Text = gold.ToString("#,##0");   
	}

	/// <summary>
	/// Needs both cash and gold keys, since each half unboxes its own.
	/// </summary>
	public void UpdateCashGold(Hashtable _parameter)
	{
		UpdateCash(_parameter);
		UpdateGold(_parameter);
	}
}
