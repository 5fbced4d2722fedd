// Stand-in for the game's and the studio's web servers: the player store, the XML lists and the pictures.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class Server
{
	public class User
	{
		public string Email;
		public string Name;
		public int Stars;
		public string Status;
		public string Opponent;
		public string Message;
		public Dictionary<string, string> Pieces = new Dictionary<string, string>();
		public string Dice;
	}

	// Lock on Users to read any of the store while the server runs.
	public Dictionary<string, User> Users = new Dictionary<string, User>();
	// Posts to updateearning.php and updateearningad.php, counted per email.
	public Dictionary<string, int> Earnings = new Dictionary<string, int>();
	public Dictionary<string, int> AdEarnings = new Dictionary<string, int>();
	// Emails the studio knows, read from data/registered.txt.
	public HashSet<string> Registered = new HashSet<string>();
	public string DataFolder;
	public int Port;

	HttpListener listener;
	static byte[] picture;

	// Port 0 picks a free loopback port.
	public static Server Start(int port)
	{
		if (port == 0) {
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Server server = new Server();
		server.Port = port;
		server.DataFolder = Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "data");
		string registered = Path.Combine(server.DataFolder, "registered.txt");
		if (File.Exists(registered)) {
			foreach (string line in File.ReadAllLines(registered)) {
				if (line.Trim().Length > 0)
					server.Registered.Add(line.Trim());
			}
		}
		server.listener = new HttpListener();
		server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.listener.Start();
		Thread thread = new Thread(server.Listen);
		thread.IsBackground = true;
		thread.Start();
		return server;
	}

	public void Stop()
	{
		listener.Close();
	}

	void Listen()
	{
		while (true) {
			HttpListenerContext context;
			try {
				context = listener.GetContext();
			} catch (Exception) {
				return;
			}
			ThreadPool.QueueUserWorkItem(_ => Serve(context));
		}
	}

	void Serve(HttpListenerContext context)
	{
		try {
			string path = context.Request.Url.AbsolutePath;
			Dictionary<string, string> form = ReadFields(context.Request);
			StringBuilder line = new StringBuilder(context.Request.HttpMethod + " " + path);
			foreach (KeyValuePair<string, string> field in form)
				line.Append(" " + field.Key + "=" + field.Value);
			Console.WriteLine(line.ToString());

			string name = path.Substring(path.LastIndexOf('/') + 1);
			string answer;
			lock (Users) {
				answer = Answer(name.ToLowerInvariant(), form);
			}
			if (answer != null) {
				Send(context.Response, 200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(answer));
			} else if (name.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase)) {
				Send(context.Response, 200, "image/png", Picture());
			} else if (name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) && File.Exists(Path.Combine(DataFolder, name))) {
				Send(context.Response, 200, "text/xml; charset=utf-8", File.ReadAllBytes(Path.Combine(DataFolder, name)));
			} else {
				Send(context.Response, 404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("Not found"));
			}
		} catch (Exception e) {
			Console.WriteLine("Error " + e.Message);
			try { context.Response.Abort(); } catch (Exception) { }
		}
	}

	// The fields of the query and of the form post.
	static Dictionary<string, string> ReadFields(HttpListenerRequest request)
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		string body = "";
		if (request.HasEntityBody) {
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
		}
		foreach (string text in new string[] { request.Url.Query.TrimStart('?'), body }) {
			foreach (string pair in text.Split('&')) {
				if (pair.Length == 0)
					continue;
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				string value = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
				fields[key] = value;
			}
		}
		return fields;
	}

	static string Field(Dictionary<string, string> form, string key)
	{
		string value;
		return form.TryGetValue(key, out value) ? value : "";
	}

	User Find(string email)
	{
		User user;
		return Users.TryGetValue(email, out user) ? user : null;
	}

	User FindOrAdd(string email)
	{
		User user = Find(email);
		if (user == null) {
			user = new User { Email = email, Name = "", Status = "Online" };
			Users[email] = user;
		}
		return user;
	}

	static string Row(User user)
	{
		return "Name:" + user.Name + "|Email:" + user.Email + "|Stars:" + user.Stars + ";";
	}

	// The text answer for a page name, or null when the name is no script.
	string Answer(string name, Dictionary<string, string> form)
	{
		User user;
		switch (name) {
		case "checkuser.php":
			user = Find(Field(form, "emailPost"));
			return user == null ? "0 results" : Row(user);
		case "insertuser.php":
			if (Field(form, "emailPost") == "")
				return "Missing email";
			user = FindOrAdd(Field(form, "emailPost"));
			user.Name = Field(form, "usernamePost");
			return "Created";
		case "updatestatus.php":
			if (Field(form, "myuserPost") == "")
				return "Missing email";
			FindOrAdd(Field(form, "myuserPost")).Status = Field(form, "statusPost");
			return "Updated";
		case "getstatusofusers.php":
			StringBuilder rows = new StringBuilder();
			foreach (User each in Users.Values) {
				if (each.Status != null && each.Status.StartsWith(Field(form, "statusType"), StringComparison.Ordinal))
					rows.Append(Row(each));
			}
			return rows.Length == 0 ? "0 results" : rows.ToString();
		case "updatestatusofoppenet.php":
			string me = Field(form, "myemail"), selected = Field(form, "selectedUser");
			if (me == "" || selected == "")
				return "Missing email";
			User other = FindOrAdd(selected);
			other.Status = "Taken";
			other.Opponent = me;
			FindOrAdd(me).Opponent = selected;
			return "Updated";
		case "msgcallback.php":
			user = Find(Field(form, "opponentUserPost"));
			return user == null || string.IsNullOrEmpty(user.Message) ? "None" : user.Message;
		case "msgcallbackupdatelink.php":
			if (Field(form, "myPost") == "")
				return "Missing email";
			FindOrAdd(Field(form, "myPost")).Message = Field(form, "callbackPost");
			return "Updated";
		case "dicecallbackupdatelink.php":
			if (Field(form, "myPost") == "")
				return "Missing email";
			FindOrAdd(Field(form, "myPost")).Dice = Field(form, "callbackPost");
			return "Updated";
		case "resetallfields.php":
			user = Find(Field(form, "myPost"));
			if (user != null) {
				user.Message = null;
				user.Pieces.Clear();
				user.Dice = null;
				user.Opponent = null;
			}
			return "Reset";
		case "checkisregister.php":
			return Registered.Contains(Field(form, "emailPost")) ? Field(form, "emailPost") : "0 results";
		case "updateearning.php":
		case "updateearningad.php":
			Dictionary<string, int> counts = name == "updateearning.php" ? Earnings : AdEarnings;
			string email = Field(form, "emailPost");
			int count;
			counts.TryGetValue(email, out count);
			counts[email] = count + 1;
			return "Earning updated";
		}
		// piececallbacklink.php, piececallbacklinkN.php and their Update pages.
		string digits = PieceNumber(name, "piececallbacklink");
		if (digits != null) {
			string stored = null;
			user = Find(Field(form, "opponentUserPost"));
			if (user != null)
				user.Pieces.TryGetValue(PieceKey(form, digits), out stored);
			return string.IsNullOrEmpty(stored) ? "None" : stored;
		}
		digits = PieceNumber(name, "piececallbackupdatelink");
		if (digits != null) {
			if (Field(form, "myPost") == "")
				return "Missing email";
			FindOrAdd(Field(form, "myPost")).Pieces[PieceKey(form, digits)] = Field(form, "callbackPost");
			return "Updated";
		}
		return null;
	}

	// The digits between the page's stem and ".php" ("" for none), or null when the name is another page.
	static string PieceNumber(string name, string stem)
	{
		if (!name.StartsWith(stem) || !name.EndsWith(".php"))
			return null;
		string digits = name.Substring(stem.Length, name.Length - stem.Length - 4);
		foreach (char c in digits) {
			if (!char.IsDigit(c))
				return null;
		}
		return digits;
	}

	static string PieceKey(Dictionary<string, string> form, string digits)
	{
		string piece = Field(form, "piecePost");
		return piece != "" ? piece : "p" + digits;
	}

	static void Send(HttpListenerResponse response, int status, string type, byte[] body)
	{
		response.StatusCode = status;
		response.ContentType = type;
		response.ContentLength64 = body.Length;
		response.OutputStream.Write(body, 0, body.Length);
		response.Close();
	}

	// A blank 64 x 64 light grey PNG, made once.
	static byte[] Picture()
	{
		if (picture != null)
			return picture;
		const int size = 64;
		byte[] raw = new byte[size * (1 + size * 3)];
		for (int y = 0; y < size; y++) {
			int row = y * (1 + size * 3);
			raw[row] = 0;
			for (int i = 1; i <= size * 3; i++)
				raw[row + i] = 0xE0;
		}
		MemoryStream packed = new MemoryStream();
		using (ZLibStream zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
			zlib.Write(raw, 0, raw.Length);

		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
		byte[] header = new byte[13];
		WriteInt(header, 0, size);
		WriteInt(header, 4, size);
		header[8] = 8;   // bits per sample
		header[9] = 2;   // RGB
		Chunk(png, "IHDR", header);
		Chunk(png, "IDAT", packed.ToArray());
		Chunk(png, "IEND", new byte[0]);
		picture = png.ToArray();
		return picture;
	}

	static void Chunk(Stream png, string type, byte[] data)
	{
		byte[] chunk = new byte[12 + data.Length];
		WriteInt(chunk, 0, data.Length);
		Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
		Array.Copy(data, 0, chunk, 8, data.Length);
		uint crc = 0xFFFFFFFF;
		for (int i = 4; i < 8 + data.Length; i++) {
			crc ^= chunk[i];
			for (int k = 0; k < 8; k++)
				crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
		}
		WriteInt(chunk, 8 + data.Length, (int)~crc);
		png.Write(chunk, 0, chunk.Length);
	}

	static void WriteInt(byte[] buffer, int at, int value)
	{
		buffer[at] = (byte)(value >> 24);
		buffer[at + 1] = (byte)(value >> 16);
		buffer[at + 2] = (byte)(value >> 8);
		buffer[at + 3] = (byte)value;
	}
}

static class Program
{
	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
		Server server = Server.Start(port);
		Console.WriteLine("GameServer listening on http://127.0.0.1:" + server.Port + "/");
		Thread.Sleep(Timeout.Infinite);
	}
}
