using System;
using System.IO;
using MistaksInHaramin.Helpers;
using SQLite;

namespace MistaksInHaramin.Start
{
    /// <summary>
    /// The app's databases, one file for each name, in the app's data folder beside its settings.
    /// </summary>
    public class SQLiteService : ISQLite
    {
        public SQLiteConnection GetConnection(string fileName)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "MistaksInHaramin");
            Directory.CreateDirectory(folder);
            return new SQLiteConnection(Path.Combine(folder, fileName));
        }
    }
}
