// Stand-in for the game's server on http://localhost:8080/: keeps a data-transfer save under a new code
// and gives it back for that code, and answers the start-up notice it was started with.
// Run: dotnet run --project stubs/Server [-- "notice title" "notice text"]
using System.Net;
using System.Text;
using System.Text.Json;

public static class GameServer
{
    private static HttpListener listener;
    private static readonly Dictionary<string, (string name, string date_text)> saves = new();
    public static object Notice = new { };

    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            Notice = new { title = args[0], text = args.Length > 1 ? args[1] : string.Empty };
        }
        Start();
        Console.WriteLine("server stand-in on http://localhost:8080/");
        Thread.Sleep(Timeout.Infinite);
    }

    public static void Start()
    {
        var current = listener = new HttpListener();
        current.Prefixes.Add("http://localhost:8080/");
        current.Start();
        Task.Run(async () =>
        {
            while (current.IsListening)
            {
                var context = await current.GetContextAsync();
                var query = context.Request.QueryString;
                var status = 200;
                object answer = Notice;
                lock (saves)
                {
                    if (context.Request.Url.AbsolutePath == "/data_transfer/add")
                    {
                        var code = Random.Shared.Next(100000, 1000000).ToString();
                        saves[code] = (query["name"], query["date_text"]);
                        answer = new { title = "已保存資料", text = "手機變更編號：" + code + "\n請在新手機中輸入這個編號。", code };
                    }
                    else if (context.Request.Url.AbsolutePath == "/data_transfer/get")
                    {
                        var found = saves.TryGetValue(query["code"] ?? string.Empty, out var save);
                        status = found ? 200 : 404;
                        answer = found ? new { save.name, save.date_text } : new { error = "unknown code" };
                    }
                }
                var body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            }
        });
    }

    public static void Stop()
    {
        listener.Close();
    }
}
