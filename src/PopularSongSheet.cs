/*
 * Asset holding the popular-song rows; OnEnable swaps a null row array for an empty one, so
 * dataArray is not null after load.
 */
using UnityEngine;

[System.Serializable]
public class PopularSongSheet : ScriptableObject
{
	public PopularSongSheetData[] dataArray;

	[HideInInspector]
	[SerializeField]
	public string SheetName = "";
	[HideInInspector]
	[SerializeField]
	public string WorksheetName = "";

	void OnEnable()
	{
		if (this.dataArray == null)
			this.dataArray = new PopularSongSheetData[0];
	}
}
