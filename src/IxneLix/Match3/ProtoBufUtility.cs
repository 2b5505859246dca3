/*
 * Static helpers that write objects to files as XML through XmlSerializer or as binary through
 * protobuf-net, and read them back from files or from an XML string. Both save methods create the
 * file or overwrite an existing one. The file loaders close their reader in a finally block, so
 * the file is released even when deserializing throws. A result of the wrong type comes back as
 * null because of the "as" cast.
 */
using System;
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
namespace IxneLix.Match3
{
public static class ProtoBufUtility
{
	public static void SavePbToXmlFile<T>(T pb, String path) where T : class
	{
		// Built from the runtime type, so a derived object is written with its own members.
		XmlSerializer xmlSerializer = new XmlSerializer(pb.GetType());
		var fs = new FileStream(path, FileMode.Create);
		var sw = new StreamWriter(fs, Encoding.UTF8);
		var ns = new XmlSerializerNamespaces();
		// An empty prefix mapped to an empty namespace stops the serializer from adding xsi and
		// xsd declarations to the root element.
		ns.Add(string.Empty,string.Empty);
		xmlSerializer.Serialize(sw, pb,ns);
		sw.Close();
		fs.Close();
	}

	public static void SavePbToBinFile<T>(T pb, String path) where T : class
	{
		FileStream stream = new FileStream(path, FileMode.Create);
		ProtoBuf.Serializer.Serialize(stream, pb);
		stream.Close();
	}

	public static T LoadPbFromXmlFile<T>(String path) where T : class
	{
		XmlTextReader reader = new XmlTextReader(path);
		T result;
		try
		{
			// With no resolver, external resources such as DTDs are not fetched while reading.
			reader.XmlResolver = null;
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
			result = xmlSerializer.Deserialize(reader) as T;
		}
		finally
		{
			reader.Close();
		}
		return result;
	}

	public static T LoadPbFromBinFile<T>(String path) where T : class
	{
		// FileMode.Open throws if the file does not exist.
		FileStream stream = new FileStream(path, FileMode.Open);
		T result;
		try
		{
			result = ProtoBuf.Serializer.Deserialize<T>(stream);
		}
		finally
		{
			stream.Close();
		}
		return result;
	}

	public static T LoadPbFromXmlString<T>(String xml) where T : class
	{
		using (StringReader reader = new StringReader(xml))
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
			return xmlSerializer.Deserialize(reader) as T;
		}
	}
}
}
