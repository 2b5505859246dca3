/// <summary>
/// Contracts for a serializer that writes a value to a file or byte array and reads it back, with
/// optional hooks for serialization and deserialization.
/// </summary>
public interface ISerializeCallback
{
    void OnSerialize();
}

public interface IDeserializeCallback
{
    void OnDeserialize();
}

public interface ISerialize
{
    void SerializeToFile<T>(string path, T data);

    void SerializeToMemory<T>(out byte[] datas, T data);

    T DeserializeFromFile<T>(string path);

    T DeserializeFromMemory<T>(byte[] datas);
}
