/*
 * A singleton, created on first use, that starts parsing a text asset's XML and returns null for a
 * null asset.
 */
using UnityEngine;

public class XMLDataMgr
{
	static XMLDataMgr s_instance = null;
	public static XMLDataMgr Instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new XMLDataMgr();
			return s_instance;
		}
	}

	public XMLData GetXMLData(TextAsset textAsset)
	{
		if (textAsset == null)
			return null;
		return new XMLData(textAsset.text);
	}
}
