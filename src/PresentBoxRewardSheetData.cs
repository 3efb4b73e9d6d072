/*
 * One gift-box reward row: a REWARDTYPE, separate int arrays for Easy, Normal and Hard, and an int
 * Percentage. The three arrays are serialized and start empty rather than null. The properties
 * only get and set, leaving the meaning of each entry to whoever reads them.
 */
using UnityEngine;

[System.Serializable]
public class PresentBoxRewardSheetData
{
	[SerializeField]
	private RewardType rewardtype;
	public RewardType REWARDTYPE
	{
		get
		{
			return this.rewardtype;
		}
		set
		{
			this.rewardtype = value;
		}
	}

	public int[] Easy
	{
		get
		{
			return this.easy;
		}
		set
		{
			this.easy = value;
		}
	}


	[SerializeField]
	private int[] easy = new int[0];
	public int[] Normal
	{
		get
		{
			return this.normal;
		}
		set
		{
			this.normal = value;
		}
	}

	[SerializeField]
	private int[] normal = new int[0];
	public int[] Hard
	{
		get
		{
			return this.hard;
		}
		set
		{
			this.hard = value;
		}
	}

	[SerializeField]
	private int[] hard = new int[0];

	[SerializeField]
	private int percentage;
	public int Percentage
	{
		get
		{
			return this.percentage;
		}
		set
		{
			this.percentage = value;
		}
	}

}
