// Working replacement of the online leaderboard that src/DreamLo.cs calls, which can't be had here. It keeps the
// added scores in memory, the best one for each name: <code>/add/<name>/<score> adds a score, and <code>/pipe/
// returns the board best score first, one "name|score" line an entry. It listens on 127.0.0.1 at the port given
// as its argument and answers whatever host a request names, so the game reaches it through HTTP_PROXY.
var best = new Dictionary<string, int>();
var app = WebApplication.Create();
app.Run(async context =>
{
    string[] parts = context.Request.Path.Value.Split('/', StringSplitOptions.RemoveEmptyEntries);
    string answer = null;
    lock (best)
    {
        if (parts.Length == 5 && parts[2] == "add" && int.TryParse(parts[4], out int score))
        {
            best[parts[3]] = Math.Max(score, best.GetValueOrDefault(parts[3], int.MinValue));
            answer = "OK";
        }
        else if (parts.Length == 3 && parts[2] == "pipe")
            answer = string.Concat(best.OrderByDescending(e => e.Value).Select(e => e.Key + "|" + e.Value + "\n"));
    }
    if (answer == null) context.Response.StatusCode = 404;
    else await context.Response.WriteAsync(answer);
});
app.Run("http://127.0.0.1:" + args[0]);
