// Stand-in for the dreamlo leaderboard server: on a free loopback port, keeping its boards in memory.
using System.Net;
using System.Net.Sockets;

public class Dreamlo : IDisposable
{
    public readonly string url;
    readonly HttpListener listener = new();
    readonly Dictionary<string, string> privateCodes;
    readonly Dictionary<string, List<(string name, int score, DateTime date)>> boards = new();

    // Takes each board's public code with its private one.
    public Dreamlo(Dictionary<string, string> privateCodes)
    {
        this.privateCodes = privateCodes;
        foreach (var p in privateCodes.Values) boards[p] = new();
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string root = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
        free.Stop();
        url = root + "lb/";
        listener.Prefixes.Add(root);
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening) Answer(await listener.GetContextAsync());
        });
    }

    // <private>/add/<name>/<score> and <public>/pipe-date/<count>, after /lb/.
    void Answer(HttpListenerContext c)
    {
        string[] s = c.Request.Url.AbsolutePath.Split('/');
        string body = null;
        lock (boards)
        {
            if (s.Length == 6 && s[3] == "add" && boards.TryGetValue(s[2], out var b) && int.TryParse(s[5], out int score))
            {
                int i = b.FindIndex(r => r.name == s[4]);
                if (i < 0 || score > b[i].score)
                {
                    if (i >= 0) b.RemoveAt(i);
                    b.Add((s[4], score, DateTime.Now));
                }
                body = "OK";
            }
            else if (s.Length == 5 && s[3] == "pipe-date" && privateCodes.TryGetValue(s[2], out var p))
            {
                body = string.Concat(boards[p].AsEnumerable().Reverse().Take(int.Parse(s[4])).Select((r, i) => $"{r.name}|{r.score}|0||{r.date}|{i}\n"));
            }
        }
        c.Response.StatusCode = body == null ? 404 : 200;
        c.Response.Close(System.Text.Encoding.UTF8.GetBytes(body ?? "unknown leaderboard"), false);
    }

    public void Dispose() => listener.Close();
}
