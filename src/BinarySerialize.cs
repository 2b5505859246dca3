/*
 * Writes objects as BinaryFormatter data to a file or a byte array and reads them back. All four
 * public methods go through Write and Read, so the callbacks run on every path.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// ISerialize over BinaryFormatter, for [Serializable] data (nav point lists, road manifests). A value that
/// implements ISerializeCallback hears OnSerialize before it is written; IDeserializeCallback, OnDeserialize
/// after it is read.
/// </summary>
public class BinarySerialize : ISerialize
{
    public void SerializeToFile<T>(string path, T data)
    {
        // Creates the target folder first. A bare file name has no folder part and skips this
        // step.
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir))
            Directory.CreateDirectory(dir);
        // FileMode.Create overwrites an existing file.
        using (FileStream fs = new FileStream(path, FileMode.Create))
            Write(fs, data);
    }

    public void SerializeToMemory<T>(out byte[] datas, T data)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            Write(ms, data);
            datas = ms.ToArray();
        }
    }

    public T DeserializeFromFile<T>(string path)
    {
        using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            return Read<T>(fs);
    }

    public T DeserializeFromMemory<T>(byte[] datas)
    {
        using (MemoryStream ms = new MemoryStream(datas))
            return Read<T>(ms);
    }

    private static void Write<T>(Stream stream, T data)
    {
        // Runs before formatting, so any state that OnSerialize sets ends up in the written data.
        ISerializeCallback callback = data as ISerializeCallback;
        if (callback != null)
            callback.OnSerialize();
        new BinaryFormatter().Serialize(stream, data);
    }

    private static T Read<T>(Stream stream)
    {
        // The cast throws InvalidCastException when the stored object is not a T.
        T data = (T)new BinaryFormatter().Deserialize(stream);
        IDeserializeCallback callback = data as IDeserializeCallback;
        if (callback != null)
            callback.OnDeserialize();
        return data;
    }
}
