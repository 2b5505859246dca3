/// <summary>
/// Plain holder for one data file's path, CRC, size and StreamFile flag.
/// </summary>
public class DataInfo
{
    public string  DataPath;      
    public uint CRC;
    public uint Size;
    public bool StreamFile;
    public DataInfo()
    {

    }
}
