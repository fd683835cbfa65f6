// Stand-in for the game's server: the news banner files under www/, and the level portal, whose
// levels come from portal.txt (name|ratingSum|ratingCount|data, in upload order). Ratings are kept
// in memory. Start: dotnet run --project stubs/Server -- PORT
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public class GameServer {
	const int pageSize = 5;
	
	class Level {
		public string name, data;
		public int ratingSum, ratingCount;
		public double Average { get { return ratingCount == 0 ? 0 : (double)ratingSum / ratingCount; } }
	}
	
	readonly HttpListener listener = new HttpListener();
	readonly List<Level> levels = new List<Level>();
	readonly string root = AppContext.BaseDirectory;
	
	public static void Main(string[] args) {
		new GameServer(int.Parse(args[0]));
		Console.WriteLine("Serving on port " + args[0]);
		Thread.Sleep(Timeout.Infinite);
	}
	
	/// <summary>
	/// Listens on every host name at the port, so requests sent through it as a proxy arrive too.
	/// </summary>
	public GameServer(int port) {
		foreach(string line in File.ReadAllLines(Path.Combine(root, "portal.txt"))) {
			string[] fields = line.Split('|');
			levels.Add(new Level { name = fields[0], ratingSum = int.Parse(fields[1]), ratingCount = int.Parse(fields[2]), data = fields[3] });
		}
		listener.Prefixes.Add("http://*:" + port + "/");
		listener.Start();
		new Thread(() => {
			while(true) {
				Handle(listener.GetContext());
			}
		}) { IsBackground = true }.Start();
	}
	
	void Handle(HttpListenerContext context) {
		string path = context.Request.Url.AbsolutePath;
		var query = context.Request.QueryString;
		Level level = levels.Find(l => l.name == query["name"]);
		int stars;
		string reply = null;
		byte[] body = null;
		
		if(path.StartsWith("/files/") && File.Exists(Path.Combine(root, "www", path.Substring(1)))) {
			body = File.ReadAllBytes(Path.Combine(root, "www", path.Substring(1)));
		} else if(path == "/portal/list") {
			string search = query["search"] ?? string.Empty;
			IEnumerable<Level> found = levels.Where(l => l.name.Contains(search, StringComparison.OrdinalIgnoreCase));
			found = query["order"] == "toprated" ? found.OrderByDescending(l => l.Average) : found.Reverse();
			int page = int.Parse(query["page"] ?? "0");
			reply = string.Join("\n", found.Skip(page * pageSize).Take(pageSize).Select(l => l.name));
		} else if(path == "/portal/level" && level != null) {
			reply = level.data;
		} else if(path == "/portal/rate" && level != null && int.TryParse(query["stars"], out stars) && stars >= 1 && stars <= 5) {
			level.ratingSum += stars;
			level.ratingCount++;
			reply = level.Average.ToString("0.0", CultureInfo.InvariantCulture);
		}
		
		if(reply != null) {
			body = Encoding.UTF8.GetBytes(reply);
		}
		if(body == null) {
			context.Response.StatusCode = 404;
			body = Encoding.UTF8.GetBytes("Not found");
		}
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}
}
