using System.Xml.Serialization;

/// <summary>
/// The app's channel identity, packed with the build (ServiceManager.PackADIDConfg): advertising id, agent, channel,
/// language and app id.
/// </summary>
public class ADIDConfg
{
    [XmlAttribute("ADID")]
    public string ADID = string.Empty;

    [XmlAttribute("AgentID")]
    public string AgentID = string.Empty;

    [XmlAttribute("CHID")]
    public string CHID = string.Empty;

    [XmlAttribute("Lang")]
    public string Lang = string.Empty;

    [XmlAttribute("AppID")]
    public string AppID = string.Empty;
}
