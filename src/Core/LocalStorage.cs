/*
 * Stores a single ScoreEntry as JSON in one isolated-storage file, scoped to the current user and
 * assembly. SaveLocalScore overwrites the file on every call. GetLocalScore reads it back, and
 * returns null when the file is absent or cannot be read.
 */
using Microsoft.Xna.Framework;
using Newtonsoft.Json;
using System;
using System.IO;
using System.IO.IsolatedStorage;

namespace SantaRaiser.Core
{
    public static class LocalStorage
    {
        static IsolatedStorageFile isoStore = 
        IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null);
        static string fileName = "data";

        public static void SaveLocalScore(ScoreEntry score)
        {
            // FileMode.Create truncates any existing file, so only the latest entry is kept.
            using (var isoFileStream = new IsolatedStorageFileStream(fileName, FileMode.Create, isoStore))
            {
                using (StreamWriter sw = new StreamWriter(isoFileStream))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    serializer.Serialize(sw, score);
                }
            }
        }

        public static ScoreEntry GetLocalScore()
        {
            
            try
            {
                if (isoStore.FileExists(fileName))
                {
                    using (var isoFileStream = new IsolatedStorageFileStream(fileName, FileMode.Open, isoStore))
                    {
                        using (StreamReader sr = new StreamReader(isoFileStream))
                        {
                            JsonSerializer serializer = new JsonSerializer();
                            return serializer.Deserialize(sr, typeof(ScoreEntry)) as ScoreEntry;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Read or parse errors are written to the console and fall through to the null
                // return. HighscoreService.Init treats that null as no saved score.
                Console.WriteLine(ex);
            }
            return null;
        }
    }

    public enum GameState { Menu, Playing, Score }
}
