/*
 * Generic XmlSerializer helpers that turn a string or a byte buffer into an object of a given
 * type, and write an object back out as an XML string or a file. All reading goes through
 * GetXmlByStringText, which removes a UTF-8 byte-order mark before parsing. Writing leaves out the
 * default namespace declarations, and its failures only reach the Unity log.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class XmlConfigManager
{
	public XmlConfigManager()
	{

	}

    /// <summary>
    /// Decodes UTF-8 and drops a leading EF BB BF byte-order mark so it does not reach the XML
    /// parser as text. Returns null for a null buffer.
    /// </summary>
    public static string GetUTF8String(byte[] buffer)
    {
        if (buffer == null)
        {
            return null;
        }

        // Buffers of three bytes or fewer are decoded as they are, without the mark check.
        if (buffer.Length <= 3)
        {
            return System.Text.Encoding.UTF8.GetString(buffer);
        }

        if ((buffer[0] == 0xEF) && (buffer[1] == 0xBB) && (buffer[2] == 0xBF))
        {
            return (new System.Text.UTF8Encoding(false)).GetString(buffer, 3, buffer.Length - 3);
        }
        else
        {
            return System.Text.Encoding.UTF8.GetString(buffer);
        }
    }

    public static T GetXmlByStringText<T>(string text) where T : class
	{
        XmlSerializer xmlSerial = new XmlSerializer(typeof(T));
        // The round trip through UTF-8 bytes turns a leading U+FEFF character in the string into
        // EF BB BF, which GetUTF8String then strips.
        string strText = GetUTF8String(System.Text.Encoding.UTF8.GetBytes(text));
        StringReader reader = new StringReader(strText);
        XmlReaderSettings settings = new XmlReaderSettings();
        // Any DTD is skipped and, with no resolver, no external entities or schemas are fetched
        // while parsing.
        settings.DtdProcessing = DtdProcessing.Ignore;
        settings.XmlResolver = null;
        XmlReader xmlReader = XmlReader.Create(reader, settings);
        T result = xmlSerial.Deserialize(xmlReader) as T;
        xmlReader.Close();
        reader.Close();

        return result;
    }

    public static T GetXmlByArrayByte<T>(byte[] buffer) where T : class
    {
        if (buffer == null)
        {
            // A null buffer yields null, because T is constrained to a class.
            return default(T);
        }

        string text = System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);
        T result = XmlConfigManager.GetXmlByStringText<T>(text);
        return result;

    }

    public static string WriteToXmlString(object obj)
    {
        string text = string.Empty;
        try
        {
            XmlSerializer xmlSerial = new XmlSerializer(obj.GetType());
            MemoryStream mem = new MemoryStream();
            StreamWriter streamWriter = new StreamWriter(mem, System.Text.Encoding.UTF8);
            XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops the serializer from adding its
            // usual xmlns:xsi and xmlns:xsd attributes.
            xsn.Add(string.Empty, string.Empty);
            xmlSerial.Serialize(streamWriter, obj, xsn);
            text = System.Text.Encoding.UTF8.GetString(mem.ToArray());
            mem.Close();
            streamWriter.Close();
        }
        catch(Exception ex)
        {
            Debug.Log(ex.ToString());            
        }
        // Returns an empty string when serialization throws; the exception is only logged.
        return text;
    }

    public static void SaveToXmlFile(object obj, string fileName)
    {
        try
        {
            XmlSerializer xmlSerial = new XmlSerializer(obj.GetType());
            // FileMode.Create replaces any existing file of that name.
            using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
            {
            StreamWriter streamWriter = new StreamWriter(fileStream, System.Text.Encoding.UTF8);
            XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
            xsn.Add(string.Empty, string.Empty);
            xmlSerial.Serialize(streamWriter, obj, xsn);
            fileStream.Close();
            streamWriter.Close();
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }
}
