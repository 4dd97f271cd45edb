using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Loads one data table of the start-up chain, as CameraConfig loads its own: the tab-separated
/// rows after the header row are handed one by one to the table, and then the table reports itself
/// complete, once, even when its file is missing, so that the chain goes on.
/// </summary>
public class CConfigLoader
{
    public delegate void RowCallBack(CConfigLoader row);

    string[] cells_;
    int index_;

    public static void Load(object config, string name, RowCallBack readRow)
    {
        CDownLoadResources.Instance().ResourcesDownload("Data/", name, delegate(Object asset, EDownLoadResult result)
        {
            ReadRows(asset, result, readRow);
            Logger.i(name);
            Messenger.Broadcast<object>(ESystemEventType.EN_CONFIG_COMPLETE, config);
        });
    }

    /// <summary>
    /// Hands each row after the header to readRow; nothing when the load failed.
    /// </summary>
    public static void ReadRows(Object asset, EDownLoadResult result, RowCallBack readRow)
    {
        if (asset == null || result != EDownLoadResult.EN_SUCCESS || readRow == null)
        {
            return;
        }
        StreamReader sr = new StreamReader(new MemoryStream(((TextAsset)asset).bytes), Encoding.UTF8);
        // Skips the header row.
        sr.ReadLine();
        string buffer;
        while ((buffer = sr.ReadLine()) != null)
        {
            if (buffer.Trim().Length > 0)
            {
                readRow(new CConfigLoader { cells_ = buffer.Split('\t') });
            }
        }
    }

    /// <summary>
    /// The next cell of the row, trimmed; "" when the row has no more cells.
    /// </summary>
    public string NextString()
    {
        return index_ < cells_.Length ? cells_[index_++].Trim() : "";
    }

    public int NextInt()
    {
        return int.Parse(CUtilityFunction.StringIsNullOrEmpty(NextString()));
    }

    public float NextFloat()
    {
        return float.Parse(CUtilityFunction.StringIsNullOrEmpty(NextString()));
    }

    /// <summary>
    /// The next cell read as numbers separated by '|', for example "1|0".
    /// </summary>
    public List<int> NextIntList()
    {
        List<int> list = new List<int>();
        foreach (string item in NextString().Split('|'))
        {
            list.Add(int.Parse(CUtilityFunction.StringIsNullOrEmpty(item)));
        }
        return list;
    }
}
