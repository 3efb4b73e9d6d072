/*
 * One gift-box drop row, keyed by a Difficulty and an int Type, with a Dropprobability int array.
 * The array starts empty; every property simply passes its field through.
 */
using UnityEngine;

[System.Serializable]
public class PresentBoxDropSheetData
{
	[SerializeField]
	private Difficulty difficulty;
	public Difficulty DIFFICULTY
	{
		get
		{
			return this.difficulty;
		}
		set
		{
			this.difficulty = value;
		}
	}

	[SerializeField]
	private int type;
	public int Type
	{
		get
		{
			return this.type;
		}
		set
		{
			this.type = value;
		}
	}

	[SerializeField]
	private int[] dropprobability = new int[0];
	public int[] Dropprobability
	{
		get
		{
			return this.dropprobability;
		}
		set
		{
			this.dropprobability = value;
		}
	}
}
