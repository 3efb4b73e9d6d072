/*
 * Loads the localization sheet once and maps each key to its Korean text when the system language
 * is Korean, and to its English text otherwise. Later lookups go through that dictionary, with
 * song and tile keys built from their IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LocalizingStringManager : MonoSingleton<LocalizingStringManager>
{
    public Font defaultFont;

    private LocalizingSheet langDatas;

    private Dictionary<string, string> dicStringByKey = new Dictionary<string, string>();

    public override void Awake()
    {
        base.Awake();
        langDatas = Resources.Load<LocalizingSheet>("Sheets/LocalizingSheet");
        for (int i = 0; i < langDatas.dataArray.Length; i++)
        {
            var lang = Application.systemLanguage;
            if (lang == SystemLanguage.Korean)
            {
                // Indexer assignment, so a later row with the same key overwrites an earlier one.
                dicStringByKey[langDatas.dataArray[i].Key] = langDatas.dataArray[i].Ko;
            }
            else
            {
                dicStringByKey[langDatas.dataArray[i].Key] = langDatas.dataArray[i].En;
            }
        }
    }

    public string GetLangValue(string key)
    {
        if (dicStringByKey.ContainsKey(key))
        {
            return dicStringByKey[key];
        }
        Debug.Log("key is null : " + key);
        // A missing key yields visible "Key : " text instead of throwing.
        return "Key : " + key;
    }

    public void SetLangValue(Text text, string key)
    {
        SetFont(text);
        text.text = GetLangValue(key);
    }

    public void SetLangValueParam(Text text, string key, string param)
    {
        SetFont(text);
        // The localized text needs a {0} placeholder to receive param.
        text.text = string.Format(GetLangValue(key), param);
    }

    public void SetFont(Text text)
    {
        text.font = this.defaultFont;
    }

    public string GetSongInfo(int id)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append("Song_Info_");
        sb.Append(id);
        return GetLangValue(sb.ToString());
    }

    public string GetSongName(int id)
    {
        string[] songInfo = GetSongInfo(id).Split('-');
        // Expects exactly one '-' in the song info: "A - B" gives "B", and any other number of
        // parts gives an empty string.
        if (songInfo.Length == 2)
            return songInfo[1].Trim();
        return string.Empty;
    }

    public string GetTileName(int id)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append("Tile_Name_");
        sb.Append(id);
        return GetLangValue(sb.ToString());
    }

    public string GetTileEnglishName(int tileID)
    {
        // Scans the raw sheet, so the English text is returned whatever the system language is.
        for(int i=0; i < langDatas.dataArray.Length; i++)
        {
            if (langDatas.dataArray[i].Key == "Tile_Name_" + tileID)
                return langDatas.dataArray[i].En;
        }

        return string.Empty;
    }
}
