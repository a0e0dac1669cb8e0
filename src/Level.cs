/*
 * Holds one scene's purchase state as one integer per furniture type, plus a flag for the level
 * itself, and answers queries about it. Most types are switches at 0 or 1 that BuyItem sets to 1.
 * Door instead counts up one step per purchase and is clamped to 0..5 by its property. Callers
 * compare CheckItemLevel with MaxItemLevel to decide whether a type is fully bought, and the
 * AllTables and AllDoors helpers are built on that same comparison.
 */
using UnityEngine;
using System;
using DG.Tweening;

[Serializable]
public class Level
{
	public string levelName;

	/// <summary>
	/// Per-type purchase levels; BuyItem only ever writes 1 to these, and the switches below read
	/// them back.
	/// </summary>
	private int Pot;
	private int Furnace;
	private int LeftItem;
	private int RightItem;
	private int Picture;
	private int NextToDoor;
	private int BigItem;
	private int Other;
	private int Table1;
	private int Table2;
	private int Chair0;
	private int Chair1;
	private int Chair2;
	/// <summary>
	/// Set only by BuyLevel; nothing in this class clears it.
	/// </summary>
	private bool levelWasBought = false;


	#region Have to do unserialized getters and setters

	private int _Door = 0;
	public int Door
	{
		get
		{
			return _Door;
		}
		set
		{
			// Any assigned value is clamped into 0..5: assigning 7 stores 5, and assigning -2
			// stores 0.
			if (value > 5)
			{
				_Door = 5;
			}
			else if (value < 0)
			{
				_Door = 0;
			}
			else
			{
				_Door = value;
			}
		}
	}

	#endregion

	public Level(string levelName)
	{
		// All item levels start at 0, and the level itself starts as not bought.
		this.levelName = levelName;
	}

	public void BuyLevel()
	{
		levelWasBought = true;
	}

	public bool LevelWasBought()
	{
		return levelWasBought;
	}

	public void BuyItem(ItemController.ItemType item)
	{
		// Types without a case, such as None, leave the record unchanged.
		switch (item)
		{
			case ItemController.ItemType.Pot:
				{
					Pot = 1;
					break;
				}
			case ItemController.ItemType.Furnace:
				{
					Furnace = 1;
					break;
				}
			case ItemController.ItemType.LeftItem:
				{
					LeftItem = 1;
					break;
				}
			case ItemController.ItemType.RightItem:
				{
					RightItem = 1;
					break;
				}
			case ItemController.ItemType.Picture:
				{
					Picture = 1;
					break;
				}
			case ItemController.ItemType.NextToDoor:
				{
					NextToDoor = 1;
					break;
				}
			case ItemController.ItemType.BigItem:
				{
					BigItem = 1;
					break;
				}
			case ItemController.ItemType.Other:
				{
					Other = 1;
					break;
				}
			case ItemController.ItemType.Chair0:
				{
					Chair0 = 1;
					break;
				}
			case ItemController.ItemType.Chair1:
				{
					Chair1 = 1;
					break;
				}
			case ItemController.ItemType.Chair2:
				{
					Chair2 = 1;
					break;
				}
			case ItemController.ItemType.Table1:
				{
					Table1 = 1;
					break;
				}
			case ItemController.ItemType.Table2:
				{
					Table2 = 1;
					break;
				}
			case ItemController.ItemType.Door:
				{
					// Goes through the clamped property, so a sixth purchase keeps Door at 5.
					// Every other type is set rather than added, so buying it twice still gives 1.
					Door += 1;
					break;
				}
		}
	}

	public bool IsItemBought(ItemController.ItemType item)
	{
		// Door has no case here and falls to default, so it reads false at any level.
		switch (item)
		{
			case ItemController.ItemType.Pot:
				{
					return Pot == 1;
				}
			case ItemController.ItemType.Furnace:
				{
					return Furnace == 1;
				}
			case ItemController.ItemType.LeftItem:
				{
					return LeftItem == 1;
				}
			case ItemController.ItemType.RightItem:
				{
					return RightItem == 1;
				}
			case ItemController.ItemType.Picture:
				{
					return Picture == 1;
				}
			case ItemController.ItemType.NextToDoor:
				{
					return NextToDoor == 1;
				}
			case ItemController.ItemType.BigItem:
				{
					return BigItem == 1;
				}
			case ItemController.ItemType.Other:
				{
					return Other == 1;
				}
			case ItemController.ItemType.Chair0:
				{
					return Chair0 == 1;
				}
			case ItemController.ItemType.Chair1:
				{
					return Chair1 == 1;
				}
			case ItemController.ItemType.Chair2:
				{
					return Chair2 == 1;
				}
			case ItemController.ItemType.Table1:
				{
					return Table1 == 1;
				}
			case ItemController.ItemType.Table2:
				{
					return Table2 == 1;
				}
			default:
				{
					return false;
				}
		}
	}

	public int CheckItemLevel(ItemController.ItemType item)
	{
		// Returns the raw stored level; None and any type without a case return 0.
		switch (item)
		{
			case ItemController.ItemType.Pot:
				{
					return Pot;
				}
			case ItemController.ItemType.Furnace:
				{
					return Furnace;
				}
			case ItemController.ItemType.LeftItem:
				{
					return LeftItem;
				}
			case ItemController.ItemType.RightItem:
				{
					return RightItem;
				}
			case ItemController.ItemType.Picture:
				{
					return Picture;
				}
			case ItemController.ItemType.NextToDoor:
				{
					return NextToDoor;
				}
			case ItemController.ItemType.BigItem:
				{
					return BigItem;
				}
			case ItemController.ItemType.Other:
				{
					return Other;
				}
			case ItemController.ItemType.Chair0:
				{
					return Chair0;
				}
			case ItemController.ItemType.Chair1:
				{
					return Chair1;
				}
			case ItemController.ItemType.Chair2:
				{
					return Chair2;
				}
			case ItemController.ItemType.Table1:
				{
					return Table1;
				}
			case ItemController.ItemType.Table2:
				{
					return Table2;
				}
			case ItemController.ItemType.Door:
				{
					return Door;
				}
			default:
				{
					return 0;
				}
		}
	}

	public int MaxItemLevel(ItemController.ItemType item)
	{
		// Door is complete at 5 purchases; every other type, None included, is complete at 1.
		switch (item)
		{
			case ItemController.ItemType.Door:
				{
					return 5;
				}
			default:
				{
					return 1;
				}
		}
	}

	public bool AllTablesAndDoorsWasBought()
	{
		// True only when Door is at 5 and both tables are at 1; Door at 4 with both tables bought
		// gives false.
		return CheckItemLevel(ItemController.ItemType.Door) == MaxItemLevel(ItemController.ItemType.Door) && CheckItemLevel(ItemController.ItemType.Table1) == MaxItemLevel(ItemController.ItemType.Table1) && CheckItemLevel(ItemController.ItemType.Table2) == MaxItemLevel(ItemController.ItemType.Table2);
	}

	public bool AllTablesWasBought()
	{
		return CheckItemLevel(ItemController.ItemType.Table1) == MaxItemLevel(ItemController.ItemType.Table1) && CheckItemLevel(ItemController.ItemType.Table2) == MaxItemLevel(ItemController.ItemType.Table2);
	}

	public bool AllDoorsWasBought()
	{
		// False for Door levels 0 through 4.
		return CheckItemLevel(ItemController.ItemType.Door) == MaxItemLevel(ItemController.ItemType.Door);
	}

	public int UnlockedTables()
	{
		// Counts purchased tables, giving a value from 0 to 2.
		return CheckItemLevel(ItemController.ItemType.Table1) + CheckItemLevel(ItemController.ItemType.Table2);
	}
}
