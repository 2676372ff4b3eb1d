/*
 * GameItem is a type/id/num triple. RewardItems groups such items under a grade, limit and state,
 * and orders by grade so reward lists can be sorted.
 */
using System;
using System.Collections.Generic;

public class GameItem
{
	public int type;
	public int id;
	public int num;
	
	public GameItem(int type, int id, int num)
	{
		this.type = type;
		this.id = id;
		this.num = num;
	}

	public override string ToString()
	{
		return "Type: " + type + " Id: " + id + " Num: " + num;
	}
}

public class RewardItems : IComparable
{
	public int grade;
	public int limit;
	public RewardState state;
	public List<GameItem> items = new List<GameItem>();

	/// <summary>
	/// Only grade is compared. Equal grades return 0, so List.Sort may leave them in any order.
	/// </summary>
	public int CompareTo(object obj)
	{
		try
		{
			RewardItems ri = obj as RewardItems;
			if (this.grade < ri.grade) return -1;
			if (this.grade == ri.grade) return 0;
			return 1;
		}
		catch(Exception ex)
		{
			throw new Exception(ex.Message);
		}
	}

	/// <summary>
	/// Copies the params items into the list in order. With no items, the list stays empty.
	/// </summary>
	public static RewardItems Create(int grade, int limit, RewardState state, params GameItem[] items)
	{
		RewardItems ri = new RewardItems();
		ri.grade = grade;
		ri.limit = limit;
		ri.state = state;
		for(int i = 0; i < items.Length; ++i) {
			ri.items.Add(items[i]);
		}
		return ri;
	}
}
