/*
 * Tests URL building and parsing. URLBuilder joins and escapes query parameters, UniWebViewMessage
 * splits a webview URL, and GameAppCustomUrl reads the launch URL when a Main component is
 * created.
 */
using EldaTor;
using UnityEngine;
using Xunit;

public class MessageTests
{
	[Fact]
	public void UrlBuilderJoinsAndEscapesParams()
	{
		URLBuilder.Init("http://h/a");
		URLBuilder.AddParam("k", 8);
		URLBuilder.AddParamEscape("p", "a b&c");
		// AddParamEscape form-encodes the value: a space becomes + and & becomes %26. escapeURL
		// instead percent-escapes the query and leaves : as it is.
		Assert.Equal("http://h/a?k=8&p=a+b%26c", URLBuilder.URL);
		URLBuilder.Init("http://h/a");
		URLBuilder.AddParam("p", "{\"0\":\"x y\"}");
		Assert.Equal("http://h/a?p=%7B%220%22:%22x%20y%22%7D", URLBuilder.escapeURL);
	}

	[Fact]
	public void WebViewMessageSplitsSchemePathAndArgs()
	{
		// A repeated key keeps its last value, values are unescaped, and a key with no = is
		// dropped. Only the first = splits a pair, so the value keeps its own = signs.
		UniWebViewMessage m = new UniWebViewMessage("uniwebview://close?id=3&name=a%20b&flag&id=4&data=YQ==");
		Assert.Equal("uniwebview", m.scheme);
		Assert.Equal("close", m.path);
		Assert.Equal("4", m.args["id"]);
		Assert.Equal("a b", m.args["name"]);
		Assert.Equal("YQ==", m.args["data"]);
		Assert.False(m.args.ContainsKey("flag"));
		// Without "://" the message has no scheme, and args stays null.
		UniWebViewMessage bad = new UniWebViewMessage("close");
		Assert.Null(bad.scheme);
		Assert.Null(bad.args);
	}

	// The launch URL as Main reads it when the engine makes it; the running game's Main is put back.
	static GameAppCustomUrl Launch(string url)
	{
		// Creating Main replaces the singleton and procMgr, so both are saved and put back after
		// the temporary object is destroyed.
		Main running = Main.Instance;
		ProcMgr procMgr = MainBaseBehaviour.procMgr;
		Application.absoluteURL = url;
		GameObject entry = new GameObject("launch");
		GameAppCustomUrl launched = entry.AddComponent<Main>().appCustomUrl;
		Object.DestroyImmediate(entry);
		Main.Instance = running;
		MainBaseBehaviour.procMgr = procMgr;
		return launched;
	}

	[Fact]
	public void AppCustomUrlParsesTheLaunchUrl()
	{
		try
		{
			// A pair without = is dropped, a pair with two = signs is dropped, and an empty value
			// reads as an empty string.
			GameAppCustomUrl url = Launch("eldatordev://?code=ab&lone&ref=fb=1&empty=");
			Assert.True(url.isLaunchedByURL);
			Assert.Equal("eldatordev", url.launchScheme);
			Assert.Equal("ab", url.GetParamByID("code"));
			Assert.Equal(string.Empty, url.GetParamByID("empty"));
			Assert.False(url.appQueryParamMap.ContainsKey("lone"));
			Assert.False(url.appQueryParamMap.ContainsKey("ref"));
			GameAppCustomUrl gift = Launch("eldator://?gift=A1&ch=line");
			Assert.Equal("A1", gift.GetParamByID("gift"));
			Assert.Equal("line", gift.GetParamByID("ch"));

			// An empty URL is not a launch, and unknown ids return empty strings.
			GameAppCustomUrl notLaunched = Launch(string.Empty);
			Assert.False(notLaunched.isLaunchedByURL);
			Assert.Equal(string.Empty, notLaunched.GetParamByID("code"));
		}
		finally
		{
			// The engine's URL is reset so that later code does not see a launch.
			Application.absoluteURL = string.Empty;
		}
	}
}
