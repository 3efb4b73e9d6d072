/*
 * Asset holding the translation rows; OnEnable swaps a null row array for an empty one, so
 * dataArray is not null after load.
 */
using UnityEngine;

[System.Serializable]
public class LocalizingSheet : ScriptableObject
{
	public LocalizingSheetData[] dataArray;

	[HideInInspector]
	[SerializeField]
	public string SheetName = "";
	[HideInInspector]
	[SerializeField]
	public string WorksheetName = "";

	void OnEnable()
	{
		if (this.dataArray == null)
			this.dataArray = new LocalizingSheetData[0];
	}
}
