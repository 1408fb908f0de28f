/*
 * Runs UJLogin_AccBinder and HttpUrlAPI against the test server and records in _result which
 * UJPlugin callback answered. Login starts a guest login and steps the loop until a callback
 * fires. LastParams decodes the newest request that carries k=8, so the sent parameters can be
 * checked.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

public class LoginTests
{
	string _result;

	UJPlugin NewPlugin()
	{
		UJPlugin plugin = new GameObject("plugin").AddComponent<UJPlugin>();
		plugin.onSuccess = (msg, json) => _result = "success";
		plugin.onError = (msg, json) => _result = "error:" + msg;
		plugin.onNeedUpdate = (msg, json) => _result = "update";
		plugin.onMaintenance = (msg, json) => _result = "maintenance";
		return plugin;
	}

	string Login(UJLogin_AccBinder login)
	{
		_result = null;
		login.RunLoginGuest(null);
		Host.Run(() => _result != null);
		return _result;
	}

	static string LastParams()
	{
		return System.Uri.UnescapeDataString(Host.Server.requests.FindLast(r => r.Contains("k=8")));
	}

	[Fact]
	public void GuestLoginKeepsTheIssuedTokenAndFacebookSendsItsOwn()
	{
		PlayerPrefs.DeleteAll();
		UJLogin_AccBinder login = new UJLogin_AccBinder(NewPlugin());
		Host.Server.ClearRequests();

		// The first guest login sends an empty token, type 0 and the default name, then keeps the
		// token the server issues.
		Assert.Equal("success", Login(login));
		Assert.Contains("k=8&p={\"0\":\"\",\"1\":0,\"2\":\"eldator\"}", LastParams());
		string token = UJLogin_AccBinder.GetGuestDeviceToken();
		Assert.NotEmpty(token);

		// The next login sends the stored token, which is kept in PlayerPrefs under qpKey.
		Assert.Equal("success", Login(login));
		Assert.Contains("\"0\":\"" + token + "\"", LastParams());
		Assert.Equal(token, PlayerPrefs.GetString("qpKey"));

		_result = null;
		// A Facebook login sends its own token with type 1, and the given dictionary replaces
		// field 2.
		login.RunLoginFB("fb-token", new Dictionary<string, string> { { "2", "other" } });
		Host.Run(() => _result != null);
		Assert.Equal("success", _result);
		Assert.Contains("p={\"0\":\"fb-token\",\"1\":1,\"2\":\"other\"}", LastParams());
	}

	[Fact]
	public void ServerAnswersReachTheMatchingCallback()
	{
		UJPlugin plugin = NewPlugin();
		UJLogin_AccBinder login = new UJLogin_AccBinder(plugin);
		try
		{
			// loginAck chooses the server's answer. Each answer reaches one callback, and any
			// other answer reaches onError with its text.
			Host.Server.loginAck = "update";
			Assert.Equal("update", Login(login));
			Host.Server.loginAck = "maintenance";
			Assert.Equal("maintenance", Login(login));
			Host.Server.loginAck = "banned";
			Assert.Equal("error:banned", Login(login));
			Host.Server.loginAck = "ok";
			// A token the server never issued is refused as an unknown device.
			PlayerPrefs.SetString("qpKey", "forged");
			Assert.Equal("error:unknown device", Login(login));
			// A reply ID other than 9 is reported as a replyID error.
			Host.Server.loginReplyID = 10;
			Assert.Equal("error:replyID error", Login(login));
		}
		finally
		{
			Host.Server.loginAck = "ok";
			Host.Server.loginReplyID = 9;
			PlayerPrefs.DeleteKey("qpKey");
		}

		_result = null;
		// The version-check reply is a comma-separated line, not JSON, so parsing fails and the
		// error callback gets the message.
		new HttpUrlAPI(UjApplicationSetting.VerCheckPath, (msg, json) => _result = "success", (msg, json) => _result = msg).Run(plugin);
		Host.Run(() => _result != null);
		Assert.Equal("not json format", _result);
	}
}
