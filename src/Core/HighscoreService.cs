/*
 * Keeps the player's best score in one shared static entry, saves it through LocalStorage and
 * exchanges scores with a remote endpoint. Init must run first: it loads the entry from disk, or
 * uses a zero-score placeholder if there is none. SubmitNewScore accepts only a strictly higher
 * score and uploads it on a background task with an HMAC check token. GetHighScores fetches the
 * remote list synchronously. Network failures on either path are swallowed.
 */
using Microsoft.Xna.Framework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace SantaRaiser.Core
{
    public class HighscoreService
    {
        /// <summary>
        /// The base address comes from the HIGHSCORES_ENDPOINT environment variable, or a built-in
        /// default if it is unset. Both requests resolve the absolute path "/api/scores" against
        /// it, which replaces any path in the base.
        /// </summary>
        private static string endpoint = Environment.GetEnvironmentVariable("HIGHSCORES_ENDPOINT") ?? "http://www.highscores.example";

        /// <summary>
        /// Null until Init runs, and SubmitNewScore reads it without a check.
        /// </summary>
        static ScoreEntry current;

        public HighscoreService()
        {

        }

        public static void Init()
        {
            current = LocalStorage.GetLocalScore();
            if (current == null)
            {
                current = new ScoreEntry()
                {
                    score = 0,
                    nickname = "empty"
                };
            }
        }

        public static ScoreEntry Current { get { return current; } }
         
        /// <summary>
        /// Example: with 120 stored, a score of 120 or less returns at once. A score of 150
        /// replaces the entry but takes the stored nickname, so the nickname sent is always the
        /// local one. The save and the upload run on a separate task, so the method returns before
        /// either finishes and reports no outcome.
        /// </summary>
        public static void SubmitNewScore(ScoreEntry score)
        {
            if (score.score <= current.score) return;
            score.nickname = current.nickname;
            current = score;

            Task.Factory.StartNew(() =>
            {
                LocalStorage.SaveLocalScore(current);
                using (var client = new System.Net.Http.HttpClient())
                {
                    try
                    {
                        // The token is an HMAC of the score's decimal text, keyed by the nickname
                        // followed by a fixed suffix. This lets the server recompute it from the
                        // same form fields.
                        var token = CreateToken(score.score.ToString(), score.nickname + "HMAC_SECRET_PLACEHOLDER");
                        var content = new System.Net.Http.FormUrlEncodedContent(new[] 
{
    new KeyValuePair<string, string>("score[nickname]", score.nickname),
    new KeyValuePair<string, string>("score[score]", score.score.ToString()),
    new KeyValuePair<string, string>("score[start]", score.start.ToString()),
    new KeyValuePair<string, string>("score[end]",score.end.ToString()),
    new KeyValuePair<string, string>("score[securecheck]", token)
});

                        var response = client.PostAsync(new Uri(new Uri(endpoint), "/api/scores"), content).Result;

                        string resStr = response.Content.ReadAsStringAsync().Result;

                    }
                    catch (Exception)
                    {

                    }
                }
            });
        }

        /// <summary>
        /// Both strings go through ASCIIEncoding, so characters outside ASCII become '?' bytes
        /// before hashing. The 32-byte HMAC-SHA256 digest comes back as 44 Base64 characters.
        /// </summary>
        private static String CreateToken(string message, string secret)
        {
            secret = secret ?? "";
            var encoding = new System.Text.ASCIIEncoding();
            byte[] keyByte = encoding.GetBytes(secret);
            byte[] messageBytes = encoding.GetBytes(message);
            using (var hmacsha256 = new HMACSHA256(keyByte))
            {
                byte[] hashmessage = hmacsha256.ComputeHash(messageBytes);
                return Convert.ToBase64String(hashmessage);
            }
        }

        /// <summary>
        /// Blocks the caller until the GET completes. Any failure, including bad JSON, gives an
        /// empty list instead of an exception.
        /// </summary>
        public static List<ScoreEntry> GetHighScores()
        {
            using (var client = new System.Net.Http.HttpClient())
            {
                try
                {
                    string json = client.GetStringAsync(new Uri(new Uri(endpoint), "/api/scores")).Result;
                    return JsonConvert.DeserializeObject<List<ScoreEntry>>(json);
                }
                catch (Exception)
                {
                    return new List<ScoreEntry>();
                }
            }
        }
    }

    [JsonObject("score")]
    public class ScoreEntry {
        public string nickname { get; set; }
        public int score { get; set; }

        public DateTime start { get; set; }
        public DateTime end { get; set; }

        
    }
}
