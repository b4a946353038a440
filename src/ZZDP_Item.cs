/*
 * Represents one inventory item, loaded by name from the shared item table, with a random upgrade
 * rate rolled when it is created. The constructor sets the name, copies category, ID, grade,
 * resource name and price from the table, then rolls UpgradeRate from the current dungeon
 * distance. The game singleton and its dungeon must therefore exist before any item is built.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using solvoLix.Util;

public class ZZDP_Item
{
	// 아템 이름
	private string name;
	public string Name
	{
		get { return name; }
		set { name = value; }
	}
	
	// 아템 번호    
	private int iDNumber;
	public int IDNumber
	{
		get { return iDNumber; }
		set { iDNumber = value; }
	}
	
	// 리소스 이름
	private string resourceName;
	public string ResourceName
	{
		get { return resourceName; }
		set { resourceName = value; }
	}
	
	// 종류
	private string category;
	public string Category
	{
		get { return category; }
		set { category = value; }
	}
	
	// 등급
	private int grade;
	public int Grade
	{
		get { return grade; }
		set { grade = value; }
	}
	
	
	// 값
	private int price;
	public int Price
	{
		get { return price; }
		set { price = value; }
	}
	
	// 강화 확률
	private int upgradeRate;
	public int UpgradeRate
	{
		get { return upgradeRate; }
		set { upgradeRate = value; }
	}

	/// <summary>
	/// New items start with a count of 1 and are marked as new.
	/// </summary>
	private int count = 1;
	public int Count
	{
		get { return count; }
		set { count = value; }
	}

	// 새로 추가되었는지 여부
	private bool isNew = true;
	public bool IsNew
	{
		get { return isNew; }
		set { isNew = value; }
	}
	
	// 이 아템이 현재 선택된 상태인지 판단.
	private bool isSelected;
	public bool IsSelected
	{
		get { return isSelected; }
		set { isSelected = value; }
	}
	// Constructor    
	public ZZDP_Item( string _name )
	{
		Name = _name;
		LoadItemData();
		ProcessRandomData();
	}

	private void LoadItemData()
	{
		Dictionary<string, object> dic = ZZDataContainer_DNG.Instance.Items[ Name ] as Dictionary<string, object>;

		string str = dic[ "Category" ] as string;
		Category = str;
			
		// ID
		str = dic[ "ID" ] as string;
		IDNumber = int.Parse( str );
		
		// Grade
		str = dic[ "Grade" ] as string;
		Grade = int.Parse( str );
		
		// Resource Name
		str = dic[ "ResourceName" ] as string;
		ResourceName = str;
			
		// Price
		str = dic[ "Price" ] as string;
		Price = int.Parse( str );
	}
	
	private void ProcessRandomData()
	{
		// Max는 10
		
		ZZDP_Dungeon dungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
		
		// The int Random.Range excludes its upper bound, so the roll is 0 to distance/500 + 1
		// inclusive: at distance 1200 the integer division gives 2 and the result is 0 to 3.
		UpgradeRate = UnityEngine.Random.Range( 0, (dungeon.CurrentDistance / 500) + 1 + 1);
		
		// Caps the roll at 10, however far the dungeon has gone.
		UpgradeRate = Mathf.Min( UpgradeRate, 10 );
	}

	public bool IsGoldItem()
	{
		return Category.Equals ("General");
	}
}
