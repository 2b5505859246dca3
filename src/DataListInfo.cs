using System.Collections.Generic;
using System.IO;

/// <summary>
/// A file list of the resource bundles (filelist.txt in the local bundle folder, FileList in the server's
/// filelist.bundle), kept as JSON through LitJson. The update downloads what the server lists with another CRC than
/// the local list, and the resources are complete when every file the local list names is in the local bundle folder.
/// </summary>
public class DataListInfo
{
    public List<DataInfo> FileList = new List<DataInfo>();

    /// <summary>Adds the file, or updates the entry already there for its path.</summary>
    public DataInfo AddDataInfo(string path, uint crc, uint size)
    {
        DataInfo info = FileList.Find(d => d.DataPath == path);
        if (info == null)
        {
            info = new DataInfo();
            info.DataPath = path;
            FileList.Add(info);
        }
        info.CRC = crc;
        info.Size = size;
        return info;
    }

    /// <summary>downList = the server's entries that the local list lacks or has with another CRC.</summary>
    public static void GetMiniDiff(ref List<DataInfo> downList, DataListInfo server, DataListInfo local)
    {
        downList = new List<DataInfo>();
        if (server == null)
        {
            return;
        }
        var localFiles = new Dictionary<string, DataInfo>();
        if (local != null)
        {
            foreach (DataInfo info in local.FileList)
            {
                localFiles[info.DataPath] = info;
            }
        }
        foreach (DataInfo info in server.FileList)
        {
            DataInfo have;
            if (!localFiles.TryGetValue(info.DataPath, out have) || have.CRC != info.CRC)
            {
                downList.Add(info);
            }
        }
    }

    /// <summary>True when there is a list and every file it names is in the local bundle folder.</summary>
    public static bool CheckAllRes(DataListInfo list)
    {
        if (list == null)
        {
            return false;
        }
        foreach (DataInfo info in list.FileList)
        {
            if (!File.Exists(ResourcesPath.localBundlePath + info.DataPath))
            {
                return false;
            }
        }
        return true;
    }
}
