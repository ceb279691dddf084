/*
 * Plain serializable shapes whose field names match the JSON keys that the transfer API results
 * are mapped from.
 */
using UnityEngine;

[System.Serializable]
public class DataTransferAddResult
{
    public string title;

    public string text;

    public string code;
}

[System.Serializable]
public class DataTransferGetResult
{
    public string date_text;

    public string name;
}
