/// <summary>
/// Message contract whose Name is read-only while Body and Type stay writable.
/// </summary>
public interface IMessage
{
    string Name { get; }

    object Body { get; set; }

    string Type { get; set; }

    string ToString();
}
