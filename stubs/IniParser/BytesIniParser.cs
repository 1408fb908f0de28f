// Stand-in of the engine-side INI parser the project used: hands the bytes on to ini-parser-netstandard.
using System.Text;
using IniParser.Model;
using IniParser.Parser;

namespace IniParser
{
	public class BytesIniParser
	{
		public IniData LoadBytes(byte[] bytes)
		{
			return new IniDataParser().Parse(Encoding.UTF8.GetString(bytes));
		}
	}
}
