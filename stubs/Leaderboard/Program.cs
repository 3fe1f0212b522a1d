// Stand-in for the leaderboard server that the game posts a new best score to. It keeps the
// accepted scores in memory, for as long as it runs, on the address given with --urls (127.0.0.1).
// POST /api/scores accepts a score (201) only when its check value is the game's HMAC, else
// refuses it (422); GET /api/scores lists the accepted scores, highest first.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;

var scores = new ConcurrentQueue<Score>();
var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();

app.MapPost("/api/scores", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    string nickname = form["score[nickname]"], scoreText = form["score[score]"];
    var key = Encoding.ASCII.GetBytes(nickname + "HMAC_SECRET_PLACEHOLDER");
    string check = Convert.ToBase64String(HMACSHA256.HashData(key, Encoding.ASCII.GetBytes(scoreText ?? "")));
    if (check != form["score[securecheck]"] || !int.TryParse(scoreText, out int score))
    {
        Console.WriteLine($"leaderboard: refused {scoreText} for {nickname}");
        return Results.StatusCode(StatusCodes.Status422UnprocessableEntity);
    }
    DateTime.TryParse(form["score[start]"], out var start);
    DateTime.TryParse(form["score[end]"], out var end);
    scores.Enqueue(new Score(nickname, score, start, end));
    Console.WriteLine($"leaderboard: accepted {score} for {nickname}");
    return Results.StatusCode(StatusCodes.Status201Created);
});

app.MapGet("/api/scores", () => scores.OrderByDescending(s => s.score));

app.Run();

record Score(string nickname, int score, DateTime start, DateTime end);
