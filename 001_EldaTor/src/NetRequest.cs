using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// Sends k=command&amp;p=params to the game server and hands its reply to NetReplyCollect.
/// </summary>
public class NetRequest
{
	public static NetRequest instance = new NetRequest();

	string GameServer
	{
		get
		{
			string gsrv = DevPrefsMgr.GetGsrv();
			return string.IsNullOrEmpty(gsrv) ? UjApplicationSetting.LoginPath : gsrv;
		}
	}

	void Send(eNetCmd cmd, JsonData p)
	{
		URLBuilder.Init(GameServer);
		URLBuilder.AddParam("k", (int)cmd);
		URLBuilder.AddParam("p", p.ToJson());
		Main.Instance.StartCoroutine(WaitReply(new WWW(URLBuilder.escapeURL)));
	}

	IEnumerator WaitReply(WWW www)
	{
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("NetRequest: " + www.url + ", error=" + www.error);
			yield break;
		}
		EldaTor.NetReplyCollect.OnNetReply(JsonMapper.ToObject(www.text));
	}

	public void requestCardInfo()
	{
		Send(eNetCmd.NC_CARD_INFO, JsonMapper.ToObject("{}"));
	}

	/// <summary>
	/// Reports the last finished tutorial step, with its extra data.
	/// </summary>
	public void requestBeginnerGuildStatus(string step, string data)
	{
		JsonData p = new JsonData();
		p["0"] = step;
		p["1"] = data;
		Send(eNetCmd.NC_UPDATE_EDUCATION_STEP, p);
	}
}
