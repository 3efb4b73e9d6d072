/*
 * One row holding a week count and two int arrays, Rank and Rankfluctuation. Both arrays are
 * serialized and start empty, so they are null only if a setter assigns null.
 */
using UnityEngine;

[System.Serializable]
public class PopularSongSheetData
{
	[SerializeField]
	private int weeks;
	public int Weeks
	{
		get
		{
			return this.weeks;
		}
		set
		{
			this.weeks = value;
		}
	}
	public int[] Rank
	{
		get
		{
			return this.rank;
		}
		set
		{
			this.rank = value;
		}
	}

	[SerializeField]
	private int[] rank = new int[0];
	public int[] Rankfluctuation
	{
		get
		{
			return this.rankfluctuation;
		}
		set
		{
			this.rankfluctuation = value;
		}
	}

	[SerializeField]
	private int[] rankfluctuation = new int[0];
}
