/*
 * One translation row: a Key with En, Ko and Jp strings, each kept in a serialized private field
 * behind a plain get/set property.
 */
using UnityEngine;

[System.Serializable]
public class LocalizingSheetData
{
	[SerializeField]
	private string key;
	[SerializeField]
	private string en;
	[SerializeField]
	private string ko;
	[SerializeField]
	private string jp;
	public string Key
	{
		get
		{
			return this.key;
		}
		set
		{
			this.key = value;
		}
	}
	public string En
	{
		get
		{
			return this.en;
		}
		set
		{
			this.en = value;
		}
	}
	public string Ko
	{
		get
		{
			return this.ko;
		}
		set
		{
			this.ko = value;
		}
	}
	public string Jp
	{
		get
		{
			return this.jp;
		}
		set
		{
			this.jp = value;
		}
	}
}
