// Stand-in for the game's PHP server, which we don't have: it answers every page the client calls
// (as the client's code in 003_part/src reads them) from the small data set in data/,
// on 127.0.0.1, keeping each account's state in memory while it runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

public class GameServer
{
	public int Port;
	/// <summary>Logs each request and its reply to the console.</summary>
	public bool Verbose;
	/// <summary>A fixed server time for the replies; null uses the machine's clock.</summary>
	public DateTime? Clock;

	const string DateFormat = "yyyy/MM/dd HH:mm:ss";
	const string BodyKeys = "id,login,device_id,name,sex,use,ap,ap_max,ap_additional,exp,hp,lv,anger,money,coin,elf_slot1,elf_slot2,elf_slot3,ring_id,equip_id,friend_code,map_clear,tutorial,token,tester,last_update,last_login,death,ap_time,box_basic,box_event,box_buy,open_fairy,open_monster,open_boss";
	static readonly Dictionary<string, string> RecordKeys = new Dictionary<string, string> {
		{ "item", "id,item_id,count" },
		{ "fairy", "id,fairy_id,lv,exp,mp,skill" },
		{ "ring", "id,ring_id,lv" },
		{ "armor", "id,eq_id,lv" },
		{ "step", "id,map,area,block,clear" },
		{ "mail", "id,type,title,content,attachment,count,date,read_date,get_date" } };

	class Account
	{
		public Dictionary<string, string> F;
		public Dictionary<string, List<Dictionary<string, string>>> Lists = RecordKeys.Keys.ToDictionary(k => k, k => new List<Dictionary<string, string>>());
		public List<string> Scripts = new List<string>();
		public HashSet<string> DoneQuests = new HashSet<string>();
	}

	string dataDir;
	HttpListener listener;
	Thread thread;
	readonly object gate = new object();
	readonly Random random = new Random(1);
	readonly Dictionary<int, Account> accounts = new Dictionary<int, Account>();
	Account starter;
	readonly HashSet<string> serials = new HashSet<string>();
	readonly Dictionary<string, string[]> gacha = new Dictionary<string, string[]>();
	int nextId = 1000;
	int tokenCount;

	/// <summary>
	/// Starts the server on 127.0.0.1:port (0: a free port) with the data set in dataDir (null: the
	/// data folder beside this assembly).
	/// </summary>
	public static GameServer Start(int port = 8080, string dataDir = null)
	{
		GameServer server = new GameServer();
		server.dataDir = dataDir ?? Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), "data");
		server.LoadSeed();
		if(port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		server.Port = port;
		server.listener = new HttpListener();
		server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.listener.Start();
		server.thread = new Thread(server.Loop) { IsBackground = true, Name = "GameServer" };
		server.thread.Start();
		return server;
	}

	public void Stop()
	{
		listener.Stop();
		listener.Close();
		thread.Join(2000);
	}

	DateTime Now { get { return Clock ?? DateTime.Now; } }
	string NowText { get { return Now.ToString(DateFormat, CultureInfo.InvariantCulture); } }

	// ---- HTTP

	void Loop()
	{
		while(true)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch(Exception) { return; }
			try { Serve(context); }
			catch(Exception e)
			{
				Console.Error.WriteLine("GameServer: " + e);
				try { context.Response.StatusCode = 500; context.Response.Close(); } catch(Exception) { }
			}
		}
	}

	void Serve(HttpListenerContext context)
	{
		string raw = context.Request.RawUrl;
		if(raw.StartsWith("http"))
			raw = raw.Substring(raw.IndexOf('/', raw.IndexOf("//") + 2));
		int mark = raw.IndexOf('?');
		string path = mark < 0 ? raw : raw.Substring(0, mark);
		string prefix = path.Substring(0, path.LastIndexOf('/') + 1);
		string page = path.Substring(prefix.Length);
		Dictionary<string, string> query = Pairs(mark < 0 ? "" : raw.Substring(mark + 1), "&", true);
		Dictionary<string, string> form = ReadForm(context.Request);

		byte[] body;
		string type = "text/plain; charset=utf-8";
		string reply = null;
		// Every .png under a /resource/ path gets the same blank image here, whichever file was
		// asked for, so the picture book's full-art pages open on an empty picture, not on the
		// entry's own art.
		if(path.Contains("/resource/") && page.EndsWith(".png"))
		{
			body = BlankPng();
			type = "image/png";
		}
		else
		{
			lock(gate)
				reply = Reply(page, query, form, prefix);
			body = reply == null ? new byte[0] : Encoding.UTF8.GetBytes(reply);
		}
		if(Verbose)
			Console.WriteLine(context.Request.HttpMethod + " " + path + " " + Describe(query, form) + " -> " + (reply ?? (type == "image/png" ? "png" : "404")));
		context.Response.StatusCode = reply == null && type != "image/png" ? 404 : 200;
		context.Response.ContentType = type;
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	static Dictionary<string, string> ReadForm(HttpListenerRequest request)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		if(!request.HasEntityBody)
			return form;
		string text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
		string contentType = request.ContentType ?? "";
		int b = contentType.IndexOf("boundary=");
		if(b < 0)
		{
			foreach(KeyValuePair<string, string> pair in Pairs(text, "&", false))
				form[WebUtility.UrlDecode(pair.Key)] = WebUtility.UrlDecode(pair.Value);
			return form;
		}
		string boundary = "--" + contentType.Substring(b + 9).Trim('"');
		foreach(string part in text.Split(boundary))
		{
			Match name = Regex.Match(part, "name=\"?([^\";\r\n]+)");
			int start = part.IndexOf("\r\n\r\n");
			if(name.Success && start >= 0)
				form[name.Groups[1].Value] = part.Substring(start + 4).TrimEnd('\r', '\n', '-');
		}
		return form;
	}

	static string Describe(Dictionary<string, string> query, Dictionary<string, string> form)
	{
		IEnumerable<string> parts = query.Select(p => p.Key == "str" && p.Value.Length > 0 ? "str=[" + Triple_DES.DecodeFunction(p.Value.Substring(PrefixLength(p.Value))) + "]" : p.Key + "=" + p.Value);
		return string.Join("&", parts.Concat(form.Select(p => p.Key + "=[" + Triple_DES.DecodeFunction(p.Value.Replace(' ', '+')) + "]")));
	}

	// ---- Requests

	/// <summary>
	/// "a=1&amp;b=2" to pairs; a key keeps its first value, as the client's lookups do. Query values
	/// are %-unescaped only: a Base64 '+' stays a '+'.
	/// </summary>
	static Dictionary<string, string> Pairs(string text, string separator, bool unescape)
	{
		Dictionary<string, string> pairs = new Dictionary<string, string>();
		foreach(string part in text.Split(separator))
		{
			int eq = part.IndexOf('=');
			if(eq <= 0 || pairs.ContainsKey(part.Substring(0, eq)))
				continue;
			string value = part.Substring(eq + 1);
			pairs[part.Substring(0, eq)] = unescape ? Uri.UnescapeDataString(value) : value;
		}
		return pairs;
	}

	static readonly string[] InventoryReads = { "item", "elf", "ring", "equip", "script" };

	/// <summary>save.php?str=item|elf|ring|equip|script + DES(DES(query) + "&amp;time&amp;token").</summary>
	static int PrefixLength(string str)
	{
		foreach(string name in InventoryReads)
			if(str.StartsWith(name) && Triple_DES.DecodeFunction(str.Substring(name.Length)) != "")
				return name.Length;
		return 0;
	}

	/// <summary>
	/// The decoded requests: the GET's str, or each POSTed field (UpdatePhpPOST sends records joined
	/// by ';', or one field a record with more after a ';').
	/// </summary>
	static List<Dictionary<string, string>> Requests(Dictionary<string, string> query, Dictionary<string, string> form)
	{
		List<Dictionary<string, string>> requests = new List<Dictionary<string, string>>();
		string str;
		if(query.TryGetValue("str", out str) && str != "")
		{
			int prefix = PrefixLength(str);
			string text = Triple_DES.DecodeFunction(str.Substring(prefix));
			Dictionary<string, string> request;
			if(prefix > 0)
			{
				int amp = text.IndexOf('&');
				request = Pairs(Triple_DES.DecodeFunction(amp < 0 ? text : text.Substring(0, amp)), "&", false);
				foreach(KeyValuePair<string, string> pair in Pairs(amp < 0 ? "" : text.Substring(amp + 1), "&", false))
					request.TryAdd(pair.Key, pair.Value);
				request["read"] = str.Substring(0, prefix);
			}
			else
				request = Pairs(text, "&", false);
			requests.Add(request);
		}
		foreach(KeyValuePair<string, string> field in form)
		{
			if(field.Key == "time")
				continue;
			foreach(string part in Triple_DES.DecodeFunction(field.Value.Replace(' ', '+')).Split(';'))
			{
				Dictionary<string, string> request = Pairs(part, "&", false);
				if(request.ContainsKey("user_id") || request.ContainsKey("login"))
					requests.Add(request);
			}
		}
		return requests;
	}

	string Reply(string page, Dictionary<string, string> query, Dictionary<string, string> form, string prefix)
	{
		switch(page)
		{
		case "host.php":
			return "127.0.0.1:" + Port + prefix;
		case "time-an.php":
		case "time-ios.php":
			return Text("time.txt", prefix);
		case "ver_check.php":
			return Text("ver_check.txt", prefix);
		case "banner.php":
			return Text("banner.txt", prefix);
		case "define.php":
			string table;
			query.TryGetValue("table", out table);
			string file = Path.Combine(dataDir, "define", (table ?? "") + ".txt");
			if(table == null || table.Contains('/') || table.Contains('\\') || !File.Exists(file))
				return null;
			return table == "IAP" ? Triple_DES.EncodeFunction(Text("define/IAP.txt", prefix)) : Text("define/" + table + ".txt", prefix);
		case "verify_an.php":
		case "verify_an2.php":
			return "NG";
		}
		List<Dictionary<string, string>> requests = Requests(query, form);
		if(requests.Count == 0)
			return Handle(page, new Dictionary<string, string>());
		string result = "OK";
		foreach(Dictionary<string, string> request in requests)
		{
			string reply = Handle(page, request);
			if(requests.Count == 1 || reply == null)
				return reply;
			if(reply != "OK")
				result = reply;
		}
		return result;
	}

	static readonly HashSet<string> AccountPages = new HashSet<string>(("save.php user_data.php set_money.php set_coin.php item_pack.php fairy_libary.php fairy_remove.php "
		+ "ring_pack.php eq_pack.php map_step.php map_event.php mail_box.php get_mail.php mail_del.php insert_mail.php check_mail.php "
		+ "battle_count.php update_open.php script_log.php quest.php quest_clear.php set_gacha.php").Split(' '));

	/// <summary>One decoded request of a page; null for a page the client never calls.</summary>
	string Handle(string page, Dictionary<string, string> q)
	{
		switch(page)
		{
		case "betatest.php":
			return serials.Contains(Get(q, "serial")) ? "OK" : "A1";
		case "register.php":
			return Register(q);
		case "login.php":
			return Login(q);
		}
		if(!AccountPages.Contains(page))
			return null;
		Account a = null;
		if(q.ContainsKey("user_id"))
		{
			int id;
			if(int.TryParse(q["user_id"], out id))
				accounts.TryGetValue(id, out a);
		}
		else if(q.ContainsKey("login"))
		{
			a = ByLogin(Get(q, "login"));
			if(a != null && a.F["passwd"] != Get(q, "passwd"))
				return "A3";
		}
		if(a == null)
			return "A2";
		// A token sent must be the one the last login gave (UpdatePhpPOST appends a list number).
		string token;
		if(q.TryGetValue("token", out token) && token != a.F["token"] && !(a.F["token"] != "" && token.StartsWith(a.F["token"]) && token.Substring(a.F["token"].Length).All(char.IsDigit)))
			return "kick";

		switch(page)
		{
		case "save.php":
			return q.ContainsKey("read") ? InventoryRead(a, q["read"]) : Save(a, q);
		case "user_data.php":
			return Triple_DES.EncodeFunction(Body(a));
		case "set_money.php":
			return Set(a, "money", Get(q, "after_money"));
		case "set_coin.php":
			return Set(a, "coin", Get(q, "after_coin"));
		case "item_pack.php":
			return q.ContainsKey("item_id") ? SetItems(a, q) : EncodedList(a, "item");
		case "fairy_libary.php":
			return q.ContainsKey("fairy_id") ? Upsert(a, "fairy", q, "fairy_id", "lv", "exp", "mp", "skill") : EncodedList(a, "fairy");
		case "fairy_remove.php":
			return Remove(a, "fairy", Get(q, "db_id"));
		case "ring_pack.php":
			return q.ContainsKey("remove") ? Remove(a, "ring", Get(q, "db_id")) : q.ContainsKey("ring_id") ? Upsert(a, "ring", q, "ring_id", "lv") : EncodedList(a, "ring");
		case "eq_pack.php":
			return q.ContainsKey("remove") ? Remove(a, "armor", Get(q, "db_id")) : q.ContainsKey("eq_id") ? Upsert(a, "armor", q, "eq_id", "lv") : EncodedList(a, "armor");
		case "map_step.php":
			return q.ContainsKey("map") ? MapStep(a, q) : EncodedList(a, "step");
		case "map_event.php":
			return Triple_DES.EncodeFunction(MapEvent(Get(q, "map"), Get(q, "area")));
		case "mail_box.php":
			return q.ContainsKey("item_id") ? ReadMail(a, Get(q, "item_id")) : EncodedList(a, "mail");
		case "get_mail.php":
			return ClaimMail(a, Get(q, "item_id"));
		case "mail_del.php":
			a.Lists["mail"].RemoveAll(m => m["id"] == Get(q, "id"));
			return "OK";
		case "insert_mail.php":
			if(q.ContainsKey("mega-p"))
				AddMail(a, Get(q, "type"), Get(q, "mega-p"), Get(q, "sn"), "0", "0");
			else
				AddMail(a, Get(q, "type"), Get(q, "title"), Get(q, "content"), Get(q, "attachment"), Get(q, "count"));
			return "OK";
		case "check_mail.php":
			return a.Lists["mail"].Count(m => m["read_date"] == "").ToString();
		case "battle_count.php":
			return Open(a, Get(q, "e_id"));
		case "update_open.php":
			return Open(a, Get(q, "open_id"));
		case "script_log.php":
			if(!q.ContainsKey("script"))
				return Triple_DES.EncodeFunction(string.Join(",", a.Scripts));
			if(Get(q, "script") != "" && !a.Scripts.Contains(Get(q, "script")))
				a.Scripts.Add(Get(q, "script"));
			return "OK";
		case "quest.php":
			return Triple_DES.EncodeFunction(Quests(a));
		case "quest_clear.php":
			return ClearQuest(a, Get(q, "quest_id"));
		case "set_gacha.php":
			return Gacha(a, Get(q, "type"), Get(q, "num"), Get(q, "pay"));
		}
		return null;
	}

	static string Get(Dictionary<string, string> q, string key)
	{
		string value;
		return q.TryGetValue(key, out value) ? value : "";
	}

	static int Int(string text)
	{
		int value;
		return int.TryParse(text, out value) ? value : 0;
	}

	Account ByLogin(string login)
	{
		return accounts.Values.FirstOrDefault(a => a.F["login"] == login);
	}

	// ---- Account pages

	string Register(Dictionary<string, string> q)
	{
		if(Get(q, "login") == "" || Get(q, "passwd") == "" || Get(q, "name") == "")
			return "A2";
		if(ByLogin(Get(q, "login")) != null)
			return "A1";
		Account a = new Account();
		a.F = new Dictionary<string, string>(starter.F);
		int id = accounts.Keys.DefaultIfEmpty(0).Max() + 1;
		a.F["id"] = id.ToString();
		foreach(string key in new[] { "login", "passwd", "name", "sex", "device_id" })
			a.F[key] = Get(q, key);
		a.F["friend_code"] = "F" + id.ToString("D5");
		a.F["last_update"] = NowText;
		foreach(KeyValuePair<string, List<Dictionary<string, string>>> list in starter.Lists)
			foreach(Dictionary<string, string> record in list.Value)
				Add(a, list.Key, new Dictionary<string, string>(record));
		a.Scripts.AddRange(starter.Scripts);
		accounts[id] = a;
		return "OK";
	}

	string Login(Dictionary<string, string> q)
	{
		Account a = ByLogin(Get(q, "login"));
		if(a == null)
			return "A2";
		if(a.F["passwd"] != Get(q, "passwd"))
			return "A3";
		a.F["token"] = "t" + a.F["id"] + "n" + (++tokenCount) + "z";
		a.F["last_login"] = NowText;
		if(q.ContainsKey("device_id"))
			a.F["device_id"] = Get(q, "device_id");
		return Triple_DES.EncodeFunction(Body(a));
	}

	/// <summary>The login and user_data reply: fields joined by ";;", id first, no password.</summary>
	static string Body(Account a)
	{
		return string.Join(";;", BodyKeys.Split(',').Select(k => k + "=" + (a.F.ContainsKey(k) ? a.F[k] : "")));
	}

	string Save(Account a, Dictionary<string, string> q)
	{
		foreach(string key in new[] { "ap", "exp", "hp", "lv", "elf_slot1", "elf_slot2", "elf_slot3", "ring_id", "equip_id", "sex", "anger", "death", "ap_time", "box_event", "box_buy", "map_clear" })
			if(q.ContainsKey(key))
				a.F[key] = q[key];
		if(q.ContainsKey("ap_Max"))
			a.F["ap_max"] = q["ap_Max"];
		a.F["last_update"] = NowText;
		return "OK";
	}

	static string Set(Account a, string key, string value)
	{
		if(value == "")
			return "A1";
		a.F[key] = value;
		return "OK";
	}

	// ---- Inventory

	/// <summary>Adds a record with a new id; a missing field is empty, a mail's missing date now.</summary>
	void Add(Account a, string kind, Dictionary<string, string> record)
	{
		foreach(string key in RecordKeys[kind].Split(','))
			record.TryAdd(key, "");
		record["id"] = (nextId++).ToString();
		if(kind == "mail" && record["date"] == "")
			record["date"] = NowText;
		a.Lists[kind].Add(record);
	}

	static string Format(string kind, Dictionary<string, string> record)
	{
		return string.Join(",", RecordKeys[kind].Split(',').Select(k => k + "=" + (record.ContainsKey(k) ? record[k] : "")));
	}

	/// <summary>';'-terminated records, the layout UpdateData.Query's setters read.</summary>
	static string List(Account a, string kind)
	{
		return string.Concat(a.Lists[kind].Select(r => Format(kind, r) + ";"));
	}

	static string EncodedList(Account a, string kind)
	{
		return Triple_DES.EncodeFunction(List(a, kind));
	}

	/// <summary>The login's reads (UpdateData.ServerCalls get*Data): not encoded; "A1" when there is none.</summary>
	static string InventoryRead(Account a, string read)
	{
		string text = read == "script" ? string.Join(",", a.Scripts)
			: List(a, read == "elf" ? "fairy" : read == "equip" ? "armor" : read);
		return text == "" ? "A1" : text;
	}

	/// <summary>item_id and count, or the batch form count=c$nr~c$nr~c: sets each count; 0 removes.</summary>
	string SetItems(Account a, Dictionary<string, string> q)
	{
		string[] batch = Get(q, "count").Split('$');
		SetItem(a, Get(q, "item_id"), batch[0]);
		foreach(string pair in batch.Skip(1))
			if(pair.Contains('~'))
				SetItem(a, pair.Split('~')[0], pair.Split('~')[1]);
		return "OK";
	}

	void SetItem(Account a, string nr, string count)
	{
		Dictionary<string, string> item = a.Lists["item"].FirstOrDefault(r => r["item_id"] == nr);
		if(Int(count) <= 0)
			a.Lists["item"].Remove(item);
		else if(item != null)
			item["count"] = Int(count).ToString();
		else
			Add(a, "item", new Dictionary<string, string> { { "item_id", nr }, { "count", Int(count).ToString() } });
	}

	int ItemCount(Account a, string nr)
	{
		Dictionary<string, string> item = a.Lists["item"].FirstOrDefault(r => r["item_id"] == nr);
		return item == null ? 0 : Int(item["count"]);
	}

	/// <summary>A db_id of a record updates it; none, "0" or an unknown one adds a record.</summary>
	string Upsert(Account a, string kind, Dictionary<string, string> q, params string[] keys)
	{
		Dictionary<string, string> record = a.Lists[kind].FirstOrDefault(r => r["id"] == Get(q, "db_id"));
		if(record == null)
			Add(a, kind, record = new Dictionary<string, string>());
		foreach(string key in keys)
			if(q.ContainsKey(key))
				record[key] = q[key];
		return "OK";
	}

	static string Remove(Account a, string kind, string dbId)
	{
		a.Lists[kind].RemoveAll(r => r["id"] == dbId);
		return "OK";
	}

	static string Open(Account a, string code)
	{
		if(code == "")
			return "A1";
		string key = code[0] == 'M' ? "open_monster" : code[0] == 'B' ? "open_boss" : "open_fairy";
		List<string> open = a.F[key].Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
		if(!open.Contains(code))
			open.Add(code);
		a.F[key] = string.Join(",", open);
		return "OK";
	}

	// ---- Maps

	string MapStep(Account a, Dictionary<string, string> q)
	{
		Dictionary<string, string> step = a.Lists["step"].FirstOrDefault(r => r["map"] == Get(q, "map") && r["area"] == Get(q, "area"));
		if(step == null)
			Add(a, "step", step = new Dictionary<string, string> { { "map", Get(q, "map") }, { "area", Get(q, "area") }, { "clear", "0" } });
		step["block"] = Int(Get(q, "block")).ToString();
		step["clear"] = Math.Max(Int(step["clear"]), Int(step["block"])).ToString();
		return "OK";
	}

	/// <summary>The area's line of map_event.txt, or one event 0 a block of the area.</summary>
	string MapEvent(string map, string area)
	{
		foreach(string line in Lines("map_event.txt"))
		{
			string[] part = line.Split(' ', 3);
			if(part.Length == 3 && part[0] == map && part[1] == area)
				return part[2];
		}
		string row = Rows("area").FirstOrDefault(r => Field(r, "map=") == map && Field(r, ",area=") == area);
		int blocks = row == null ? 1 : Math.Max(1, Int(Field(row, ",block=")));
		return "event:" + string.Join(",", Enumerable.Repeat("0", blocks)) + ";event_para:" + new string(',', blocks - 1) + ";";
	}

	// ---- Mail

	void AddMail(Account a, string type, string title, string content, string attachment, string count)
	{
		Add(a, "mail", new Dictionary<string, string> { { "type", type }, { "title", title }, { "content", content }, { "attachment", attachment }, { "count", count } });
	}

	/// <summary>Marks a mail read; a mail without an attachment counts as claimed once read.</summary>
	string ReadMail(Account a, string id)
	{
		Dictionary<string, string> mail = a.Lists["mail"].FirstOrDefault(m => m["id"] == id);
		if(mail == null)
			return "A1";
		if(mail["read_date"] == "")
			mail["read_date"] = NowText;
		if(mail["get_date"] == "" && (mail["type"] == "1" || mail["type"] == "6" || Int(mail["attachment"]) == 0))
			mail["get_date"] = NowText;
		return "OK";
	}

	/// <summary>Delivers the attachment (2 item, 3 ring, 4 armor, 5 fairy; count of them) once.</summary>
	string ClaimMail(Account a, string id)
	{
		Dictionary<string, string> mail = a.Lists["mail"].FirstOrDefault(m => m["id"] == id);
		if(mail == null)
			return "A1";
		if(mail["get_date"] == "")
		{
			string nr = mail["attachment"];
			int count = Math.Max(1, Int(mail["count"]));
			switch(mail["type"])
			{
			case "2":
				SetItem(a, nr, (ItemCount(a, nr) + count).ToString());
				break;
			case "3":
				for(int i = 0; i < count; i++)
					Add(a, "ring", new Dictionary<string, string> { { "ring_id", nr }, { "lv", "1" } });
				break;
			case "4":
				for(int i = 0; i < count; i++)
					Add(a, "armor", new Dictionary<string, string> { { "eq_id", nr }, { "lv", "1" } });
				break;
			case "5":
				for(int i = 0; i < count; i++)
					Add(a, "fairy", new Dictionary<string, string> { { "fairy_id", nr }, { "lv", "1" }, { "exp", "0" }, { "mp", Field(FairyRow(nr), ",mp=") }, { "skill", "1" } });
				break;
			}
			mail["get_date"] = NowText;
		}
		if(mail["read_date"] == "")
			mail["read_date"] = NowText;
		return "OK";
	}

	// ---- Tasks and eggs

	List<Dictionary<string, string>> QuestTable()
	{
		string[] parts = Text("quest.txt", "").Split('=');
		string[] header = parts[0].Split(',');
		return parts[1].Split(';', StringSplitOptions.RemoveEmptyEntries)
			.Select(row => header.Zip(row.Split(','), (k, v) => new KeyValuePair<string, string>(k, v)).ToDictionary(p => p.Key, p => p.Value)).ToList();
	}

	/// <summary>The header, '=', then the tasks still open, each ending with ';'.</summary>
	string Quests(Account a)
	{
		string text = Text("quest.txt", "");
		string header = text.Substring(0, text.IndexOf('=') + 1);
		IEnumerable<string> rows = text.Substring(header.Length).Split(';', StringSplitOptions.RemoveEmptyEntries)
			.Where(row => !a.DoneQuests.Contains(row.Split(',')[0]) || Get(QuestTable().First(t => t["id"] == row.Split(',')[0]), "repeat") == "1");
		return header + string.Concat(rows.Select(row => row + ";")) + (rows.Any() ? "" : ";");
	}

	/// <summary>Takes the materials, gives the award and the exp: "OK", "NG" (no such task), "EXIST" (done), "A1" (materials missing).</summary>
	string ClearQuest(Account a, string id)
	{
		Dictionary<string, string> task = QuestTable().FirstOrDefault(t => Get(t, "id") == id);
		if(task == null)
			return "NG";
		if(a.DoneQuests.Contains(id) && Get(task, "repeat") != "1")
			return "EXIST";
		string material = Get(task, "material");
		if(material != "0" && ItemCount(a, material) < Int(Get(task, "m_num")))
			return "A1";
		if(material != "0")
			SetItem(a, material, (ItemCount(a, material) - Int(Get(task, "m_num"))).ToString());
		if(Get(task, "award") != "0")
			SetItem(a, Get(task, "award"), (ItemCount(a, Get(task, "award")) + Int(Get(task, "a_num"))).ToString());
		a.F["exp"] = (Int(a.F["exp"]) + Int(Get(task, "exp"))).ToString();
		a.DoneQuests.Add(id);
		return "OK";
	}

	/// <summary>
	/// Spends num eggs (or num x config gacha platinum) and mails each fairy drawn. The reply is
	/// the drawn fairy numbers joined by ','; "0" when nothing can be drawn (unpaid or num 0).
	/// </summary>
	string Gacha(Account a, string type, string num, string pay)
	{
		string[] pool;
		int count = Int(num);
		if(!gacha.TryGetValue(type, out pool) || count <= 0)
			return "0";
		if(pool[0] != "0" && pay == "egg")
		{
			if(ItemCount(a, pool[0]) < count)
				return "0";
			SetItem(a, pool[0], (ItemCount(a, pool[0]) - count).ToString());
		}
		else
		{
			int cost = count * Int(Field(Rows("config").FirstOrDefault() ?? "", "gacha="));
			if(Int(a.F["coin"]) < cost)
				return "0";
			a.F["coin"] = (Int(a.F["coin"]) - cost).ToString();
		}
		string[] fairies = pool[1].Split(',');
		List<string> drawn = new List<string>();
		for(int i = 0; i < count; i++)
		{
			string nr = fairies[random.Next(fairies.Length)];
			drawn.Add(nr);
			AddMail(a, "5", "A fairy hatched", Field(FairyRow(nr), ",name_tc=") + " hatched from the egg.", nr, "1");
		}
		return string.Join(",", drawn);
	}

	// ---- Data

	/// <summary>A data file without its # lines, its lines joined; {now} and {base} filled in.</summary>
	string Text(string name, string prefix)
	{
		return string.Concat(Lines(name)).Replace("{now}", NowText).Replace("{base}", "http://127.0.0.1:" + Port + prefix);
	}

	IEnumerable<string> Lines(string name)
	{
		return File.ReadAllLines(Path.Combine(dataDir, name)).Where(line => line.Trim() != "" && !line.StartsWith("#"));
	}

	IEnumerable<string> Rows(string table)
	{
		return Text("define/" + table + ".txt", "").Split(';', StringSplitOptions.RemoveEmptyEntries);
	}

	string FairyRow(string nr)
	{
		return Rows("fairy").FirstOrDefault(r => Field(r, "id=") == nr) ?? "";
	}

	/// <summary>The value after the first key, up to ',' (the client's StringProcess.getStringData).</summary>
	static string Field(string row, string key)
	{
		int start = row.IndexOf(key);
		if(start < 0)
			return "";
		start += key.Length;
		int end = row.IndexOf(',', start);
		return end < 0 ? row.Substring(start) : row.Substring(start, end - start);
	}

	void LoadSeed()
	{
		starter = new Account();
		foreach(string line in Lines("seed.txt"))
		{
			string[] part = line.Split(' ', 3);
			if(part.Length < 3)
				throw new InvalidDataException("seed.txt: " + line);
			Account owner = part[1] == "new" ? starter : null;
			int id = Int(part[1]);
			if(owner == null && part[0] != "account" && part[0] != "serial" && part[0] != "gacha" && !accounts.TryGetValue(id, out owner))
				throw new InvalidDataException("seed.txt: no account " + part[1] + ": " + line);
			switch(part[0])
			{
			case "account":
				if(owner == null)
					accounts[id] = owner = new Account();
				owner.F = Pairs(part[2], ";;", false);
				if(!owner.F.ContainsKey("passwd") || !owner.F.ContainsKey("login"))
					throw new InvalidDataException("seed.txt: login and passwd needed: " + line);
				break;
			case "serial":
				serials.Add(part[2]);
				break;
			case "gacha":
				gacha[part[1]] = part[2].Split(' ', 2);
				break;
			case "script":
				owner.Scripts.AddRange(part[2].Split(','));
				break;
			default:
				if(!RecordKeys.ContainsKey(part[0]))
					throw new InvalidDataException("seed.txt: unknown kind: " + line);
				Dictionary<string, string> record = Pairs(part[2], ",", false);
				foreach(string key in RecordKeys[part[0]].Split(','))
					record.TryAdd(key, "");
				if(record["id"] != "")
					nextId = Math.Max(nextId, Int(record["id"]) + 1);
				else
					record["id"] = (nextId++).ToString();
				owner.Lists[part[0]].Add(record);
				break;
			}
		}
		if(starter.F == null)
			throw new InvalidDataException("seed.txt: no 'account new' line");
	}

	// ---- Picture-book art: a blank 1200x800 PNG, larger than the 960x640 screen, so the art view can pan

	static byte[] png;

	static byte[] BlankPng()
	{
		if(png != null)
			return png;
		MemoryStream pixels = new MemoryStream();
		using(ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
			zlib.Write(new byte[800 * (1 + 1200 * 4)], 0, 800 * (1 + 1200 * 4));
		MemoryStream file = new MemoryStream();
		file.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
		Chunk(file, "IHDR", new byte[] { 0, 0, 4, 176, 0, 0, 3, 32, 8, 6, 0, 0, 0 });
		Chunk(file, "IDAT", pixels.ToArray());
		Chunk(file, "IEND", new byte[0]);
		return png = file.ToArray();
	}

	static void Chunk(Stream file, string type, byte[] data)
	{
		byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
		uint crc = 0xFFFFFFFF;
		foreach(byte b in body)
		{
			crc ^= b;
			for(int k = 0; k < 8; k++)
				crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
		}
		crc ^= 0xFFFFFFFF;
		file.Write(BigEndian((uint)data.Length), 0, 4);
		file.Write(body, 0, body.Length);
		file.Write(BigEndian(crc), 0, 4);
	}

	static byte[] BigEndian(uint value)
	{
		return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
	}
}
