/*
 * Asset holding the song table rows; OnEnable swaps a null row array for an empty one, so
 * dataArray is not null after load.
 */
using UnityEngine;

[System.Serializable]
public class SongSheet : ScriptableObject
{
	public SongSheetData[] dataArray;

	[HideInInspector]
	[SerializeField]
	public string SheetName = "";
	[HideInInspector]
	[SerializeField]
	public string WorksheetName = "";

	void OnEnable()
	{
		if (this.dataArray == null)
			this.dataArray = new SongSheetData[0];
	}
}
