/*
 * One song table row: an id, the Songjsonname string, a difficulty, a tag type, an unlock type and
 * a price. These are the same kinds of metadata SongData stores beside a parsed Song. Each value
 * is a serialized private field exposed through a pass-through get/set property.
 */
using UnityEngine;

[System.Serializable]
public class SongSheetData
{
	[SerializeField]
	private int id;
	public int ID
	{
		get
		{
			return this.id;
		}
		set
		{
			this.id = value;
		}
	}

	[SerializeField]
	private string songjsonname;
	public string Songjsonname
	{
		get
		{
			return this.songjsonname;
		}
		set
		{
			this.songjsonname = value;
		}
	}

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
	private TagType tagtype;
	public TagType TAGTYPE
	{
		get
		{
			return this.tagtype;
		}
		set
		{
			this.tagtype = value;
		}
	}

	[SerializeField]
	private UnlockType unlocktype;
	public UnlockType UNLOCKTYPE
	{
		get
		{
			return this.unlocktype;
		}
		set
		{
			this.unlocktype = value;
		}
	}

	[SerializeField]
	private int price;
	public int Price
	{
		get
		{
			return this.price;
		}
		set
		{
			this.price = value;
		}
	}

}
