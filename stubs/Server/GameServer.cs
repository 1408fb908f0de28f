// Stand-in of the game's server on 127.0.0.1: serves the patch folder, answers the account binder login and the
// game commands the client sends, for one player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Server
{
	public class GameServer
	{
		HttpListener _listener = new HttpListener();
		string _patchDir;
		HashSet<string> _deviceTokens = new HashSet<string>();

		public int beginnerGuideStatus = 0;
		public int characterOption = 0;
		public List<int> packCardIds = new List<int>();
		int _nextCardUid = 1000;
		public string loginAck = "ok";
		public int loginReplyID = 9;
		List<string> _requests = new List<string>();

		public GameServer(string patchDir, int port)
		{
			_patchDir = patchDir;
			_listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
		}

		// The path and query of every request so far; a copy, since requests go on arriving.
		public List<string> requests
		{
			get { lock (this) return new List<string>(_requests); }
		}

		public void ClearRequests()
		{
			lock (this)
				_requests.Clear();
		}

		public void Start()
		{
			_listener.Start();
			new Thread(Listen) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			_listener.Close();
		}

		void Listen()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = _listener.GetContext(); }
				catch (Exception) { return; }
				lock (this)
				{
					Answer(ctx);
				}
			}
		}

		void Answer(HttpListenerContext ctx)
		{
			_requests.Add(ctx.Request.Url.PathAndQuery);
			string cmd = ctx.Request.QueryString["k"];
			byte[] body = null;
			if (cmd != null)
			{
				string p = ctx.Request.QueryString["p"];
				if (cmd == "8")
					body = Encoding.UTF8.GetBytes(AccBinder(JsonDocument.Parse(p).RootElement));
				else
					body = Encoding.UTF8.GetBytes(GameCommand(int.Parse(cmd), JsonDocument.Parse(p).RootElement));
			}
			else
			{
				string file = Path.Combine(_patchDir, Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/'));
				if (File.Exists(file))
					body = File.ReadAllBytes(file);
			}
			if (body == null)
				ctx.Response.StatusCode = 404;
			else
				ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}

		// Commands and replies as the client's eNetCmd numbers them: the reply is the request + 1.
		string GameCommand(int cmd, JsonElement p)
		{
			Dictionary<string, object> reply = new Dictionary<string, object>();
			reply["replyID"] = cmd + 1;
			reply["status"] = 0;
			switch (cmd)
			{
				case 100:
					reply["0"] = new Dictionary<string, object>();
					break;
				case 108:
					reply["success"] = 1;
					break;
				case 110:
					reply["isBigSuccess"] = false;
					break;
				case 126:
					beginnerGuideStatus = int.Parse(p.GetProperty("0").GetString());
					if (beginnerGuideStatus == 1)
						characterOption = int.Parse(p.GetProperty("1").GetString());
					break;
				case 130:
					reply["0"] = p.GetProperty("0").GetInt32();
					Dictionary<string, object> cards = new Dictionary<string, object>();
					foreach (int cardId in packCardIds)
						cards[cards.Count.ToString()] = NewCard(cardId);
					reply["extraData"] = new Dictionary<string, object> { { "card", cards } };
					break;
				case 132:
					reply["0"] = p;
					break;
				case 134:
					reply["gold"] = p.GetProperty("1").GetInt32();
					reply["bean"] = p.GetProperty("2").GetInt32();
					break;
				case 136:
					reply["0"] = p.GetProperty("0").GetInt32();
					reply["level"] = p.GetProperty("1").GetInt32() + 1;
					break;
				case 102: case 104: case 106: case 138: case 140:
					break;
				default:
					reply["status"] = -1;
					break;
			}
			return JsonSerializer.Serialize(reply);
		}

		Dictionary<string, object> NewCard(int cardId)
		{
			Dictionary<string, object> card = new Dictionary<string, object>();
			foreach (string key in new string[] { "isLock", "isInUse", "extraHp", "extraAt", "skill2Id", "weaponId", "armorId", "accessoryId", "exp", "hp", "attack" })
				card[key] = 0;
			card["uid"] = _nextCardUid++;
			card["cardId"] = cardId;
			card["originalRarity"] = card["nowRarity"] = card["level"] = card["skill2Level"] = 1;
			return card;
		}

		string AccBinder(JsonElement p)
		{
			Dictionary<string, object> reply = new Dictionary<string, object>();
			reply["replyID"] = loginReplyID;
			reply["ack"] = loginAck;
			string token = p.GetProperty("0").GetString();
			if (p.GetProperty("1").GetInt32() == 0 && loginAck == "ok")
			{
				if (string.IsNullOrEmpty(token))
				{
					token = Guid.NewGuid().ToString("N");
					_deviceTokens.Add(token);
				}
				if (_deviceTokens.Contains(token))
				{
					reply["DeviceToken"] = token;
					reply["beginnerGuideStatus"] = beginnerGuideStatus;
					reply["characterOption"] = characterOption;
					reply["serverTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				}
				else
					reply["ack"] = "unknown device";
			}
			return JsonSerializer.Serialize(reply);
		}
	}
}
