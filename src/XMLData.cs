/*
 * Parses XML text on a worker task. IsReadyQuantum waits up to the given time for the parse to
 * finish, and the read methods block until parsing ends, then look up a node by XPath.
 */
using System.Threading.Tasks;
using System.Xml;

public class XMLData
{
	Task<XmlDocument> _parse;

	public XMLData(string xml)
	{
		_parse = Task.Run(() => { XmlDocument doc = new XmlDocument(); doc.LoadXml(xml); return doc; });
	}

	public bool IsReadyQuantum(int milliseconds)
	{
		return _parse.Wait(milliseconds);
	}

	public string readString(string path)
	{
		XmlNode node = _parse.Result.SelectSingleNode(path);
		return node == null ? null : node.InnerText;
	}

	public int readInt(string path)
	{
		return int.Parse(readString(path));
	}
}
