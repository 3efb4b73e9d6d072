/*
 * One tile table row: an id, a tag type, an unlock type and a price, each a serialized private
 * field behind a plain get/set property.
 */
using UnityEngine;

[System.Serializable]
public class TileSheetData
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
