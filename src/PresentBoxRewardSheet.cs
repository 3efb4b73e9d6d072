/*
 * Asset holding gift-box reward rows; OnEnable swaps a null row array for an empty one, so
 * dataArray is not null after load.
 */
using UnityEngine;

[System.Serializable]
public class PresentBoxRewardSheet : ScriptableObject
{
	public PresentBoxRewardSheetData[] dataArray;

	[HideInInspector]
	[SerializeField]
	public string SheetName = "";
	[HideInInspector]
	[SerializeField]
	public string WorksheetName = "";

	void OnEnable()
	{
		if (this.dataArray == null)
			this.dataArray = new PresentBoxRewardSheetData[0];
	}
}
