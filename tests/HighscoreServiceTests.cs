/*
 * Checks HighscoreService and LocalStorage on real storage. One test follows a run of submissions
 * through the best score, the posted list and the saved copy. The other checks the fallback for a
 * damaged save.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Threading;
using SantaRaiser.Core;
using Xunit;

namespace SantaRaiser.Tests
{
    public class HighscoreServiceTests
    {
        [Fact]
        public void OnlyAHigherScoreBecomesTheBestAndIsSavedAndPostedUnderTheStoredNickname()
        {
            HighscoreService.Init();
            var best = HighscoreService.Current;

            // Both a lower and an equal score must leave Current as the very same object.
            HighscoreService.SubmitNewScore(new ScoreEntry { score = best.score - 1, nickname = "someone" });
            HighscoreService.SubmitNewScore(new ScoreEntry { score = best.score, nickname = "someone" });
            Assert.Same(best, HighscoreService.Current);

            var higher = new ScoreEntry { score = best.score + 1, nickname = "someone", start = DateTime.Now.AddSeconds(-20), end = DateTime.Now };
            HighscoreService.SubmitNewScore(higher);
            Assert.Same(higher, HighscoreService.Current);
            // SubmitNewScore is expected to replace the entry's nickname with the stored one, so
            // "someone" must not survive.
            Assert.Equal(best.nickname, higher.nickname);

            // Polls every 100 ms for up to 10 s, because the posted score may not be listed at
            // once; the Contains assertion after the loop gives the failure message.
            var clock = Stopwatch.StartNew();
            while (!HighscoreService.GetHighScores().Any(s => s.score == higher.score && s.nickname == best.nickname) && clock.Elapsed.TotalSeconds < 10)
                Thread.Sleep(100);
            Assert.Contains(HighscoreService.GetHighScores(), s => s.score == higher.score && s.nickname == best.nickname);

            Assert.Equal(higher.score, LocalStorage.GetLocalScore().score);
            // Calling Init again reloads from storage, proving the new best and the stored
            // nickname were saved.
            HighscoreService.Init();
            Assert.Equal(higher.score, HighscoreService.Current.score);
            Assert.Equal(best.nickname, HighscoreService.Current.nickname);
        }

        [Fact]
        public void AnUnreadableSavedScoreStartsFromNothing()
        {
            // Writes text that is not valid JSON into the "data" file in the user-and-assembly
            // isolated store.
            var store = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null);
            using (var writer = new StreamWriter(store.CreateFile("data")))
                writer.Write("{ not json");

            Assert.Null(LocalStorage.GetLocalScore());
            HighscoreService.Init();
            // With nothing readable, Init falls back to a score of 0 under "empty".
            Assert.Equal(0, HighscoreService.Current.score);
            Assert.Equal("empty", HighscoreService.Current.nickname);
        }
    }
}
