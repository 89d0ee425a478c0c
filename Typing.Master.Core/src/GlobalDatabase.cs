using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Windows.Controls;
using Microsoft.Data.Sqlite;

namespace Typing.Master.Core
{
    /// <summary>
    /// The local SQLite database: lesson rows, essays and settings. A new file gets its tables
    /// and the shipped seed.
    /// </summary>
    public class GlobalDatabase
    {
        /// <summary>
        /// The registered user; null until the user has registered.
        /// </summary>
        public static UserDetail UserDetail { get; set; }

        /// <summary>
        /// The Workbook page's Sound box: a wrong key plays a sound when it is checked.
        /// </summary>
        public static CheckBox Music { get; set; }

        /// <summary>
        /// The Workbook page's Backspace box: backspace is allowed when it is checked.
        /// </summary>
        public static CheckBox IsBackSpace { get; set; }

        public static object CompleteKeyboard { get; set; }

        private readonly string _connectionString;

        public GlobalDatabase(string connectionString)
        {
            _connectionString = connectionString;
            string file = new SqliteConnectionStringBuilder(connectionString).DataSource;
            string folder = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(folder);

            using var connection = Open();
            using var check = connection.CreateCommand();
            check.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = 'LessonStory'";
            if (Convert.ToInt32(check.ExecuteScalar()) == 0)
            {
                using var seed = connection.CreateCommand();
                seed.CommandText = ReadSeed();
                seed.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// All rows ordered by ID.
        /// </summary>
        public List<LessonStory> GetStories()
        {
            return Query("SELECT ID, Lesson, Chapter, Name, Content, Character FROM LessonStory ORDER BY ID");
        }

        /// <summary>
        /// The row with this ID, as a list of one (empty when there is none).
        /// </summary>
        public List<LessonStory> GetStories(int id)
        {
            return Query("SELECT ID, Lesson, Chapter, Name, Content, Character FROM LessonStory WHERE ID = $id", ("$id", id));
        }

        /// <summary>
        /// Adds an essay (lesson 10). Returns "" on success, else the message to show.
        /// </summary>
        public string SaveLessonData(string name, string content)
        {
            if (EssayNameTaken(name, 0))
                return GlobalCons.LSN_ESSAY_NAME_EXISTS;
            Execute("INSERT INTO LessonStory (Lesson, Chapter, Name, Content, Character) VALUES (10, '', $name, $content, '')", ("$name", name), ("$content", content));
            return string.Empty;
        }

        /// <summary>
        /// Changes an essay's name and text. Returns "" on success, else the message to show.
        /// </summary>
        public string UpdateLessonData(string name, string content, int id)
        {
            if (EssayNameTaken(name, id))
                return GlobalCons.LSN_ESSAY_NAME_EXISTS;
            int rows = Execute("UPDATE LessonStory SET Name = $name, Content = $content WHERE ID = $id", ("$name", name), ("$content", content), ("$id", id));
            return rows == 0 ? GlobalCons.LSN_ESSAY_NOT_FOUND : string.Empty;
        }

        public void DeleteLessonStory(int id)
        {
            Execute("DELETE FROM LessonStory WHERE ID = $id", ("$id", id));
        }

        /// <summary>
        /// The stored value, or "" when there is none.
        /// </summary>
        public string GetSetting(string name)
        {
            return Scalar("SELECT Value FROM Setting WHERE Name = $name", ("$name", name)) as string ?? string.Empty;
        }

        public void SaveSetting(AllSetting name, string value)
        {
            Execute("INSERT OR REPLACE INTO Setting (Name, Value) VALUES ($name, $value)", ("$name", name.ToString()), ("$value", value ?? string.Empty));
        }

        /// <summary>
        /// Reads UserDetail from the UserInfo setting ("email|mobile|name|serial") and the
        /// completed chapters from their own setting. UserDetail stays null when UserInfo has
        /// fewer than three parts.
        /// </summary>
        public UserDetail LoadUserDetail()
        {
            string[] info = GetSetting(AllSetting.UserInfo.ToString()).Split('|');
            UserDetail = info.Length < 3 ? null : new UserDetail
            {
                Email = info[0],
                Mobile = info[1],
                Name = info[2],
                Completed = GetSetting(AllSetting.Completed.ToString())
            };
            return UserDetail;
        }

        /// <summary>
        /// Adds a chapter ("3.2") to the user's completed list, once, and saves the list.
        /// </summary>
        public void AddCompletedLesson(string chapter)
        {
            if (UserDetail == null || string.IsNullOrEmpty(chapter))
                return;
            if (!UserDetail.Completed.Split(',').Contains(chapter))
                UserDetail.Completed += chapter + ",";
            SaveSetting(AllSetting.Completed, UserDetail.Completed);
        }

        /// <summary>
        /// Downloads a JSON array of lesson rows and merges it: lesson data (lessons 1–9) by
        /// lesson and chapter, content (essays) by name; a row with no match is added. Then
        /// LessonList.Lessons is reloaded. A failed download is logged and changes nothing.
        /// </summary>
        public void SyncData(string url, bool isContent = false)
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
                string json = client.GetStringAsync(url).GetAwaiter().GetResult();
                var rows = JsonSerializer.Deserialize<List<LessonStory>>(json, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });

                using var connection = Open();
                // All rows or none: an error part-way rolls the merge back.
                using var transaction = connection.BeginTransaction();
                foreach (LessonStory row in rows ?? new List<LessonStory>())
                {
                    using var update = connection.CreateCommand();
                    update.Parameters.AddWithValue("$name", row.Name ?? string.Empty);
                    update.Parameters.AddWithValue("$content", row.Content ?? string.Empty);
                    update.Parameters.AddWithValue("$character", row.Character ?? string.Empty);
                    update.Parameters.AddWithValue("$chapter", row.Chapter ?? string.Empty);
                    update.Parameters.AddWithValue("$lesson", isContent ? 10 : row.Lesson);
                    update.CommandText = isContent
                        ? "UPDATE LessonStory SET Content = $content WHERE Lesson = 10 AND Name = $name"
                        : "UPDATE LessonStory SET Name = $name, Content = $content, Character = $character WHERE Lesson = $lesson AND Chapter = $chapter";
                    if (update.ExecuteNonQuery() == 0)
                    {
                        update.CommandText = "INSERT INTO LessonStory (Lesson, Chapter, Name, Content, Character) VALUES ($lesson, $chapter, $name, $content, $character)";
                        update.ExecuteNonQuery();
                    }
                }
                transaction.Commit();
            }
            catch (Exception ex)
            {
                GlobalExtensionMethod.WriteLog(ex.Message, "@@ SyncData--", url);
                return;
            }
            LessonList.Lessons = GetStories();
        }

        private bool EssayNameTaken(string name, int exceptId)
        {
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM LessonStory WHERE Lesson = 10 AND Name = $name AND ID <> $id", ("$name", name), ("$id", exceptId))) > 0;
        }

        private List<LessonStory> Query(string sql, params (string Name, object Value)[] parameters)
        {
            var stories = new List<LessonStory>();
            using var connection = Open();
            using var command = Command(connection, sql, parameters);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                stories.Add(new LessonStory
                {
                    ID = reader.GetInt32(0),
                    Lesson = reader.GetInt32(1),
                    Chapter = reader.GetString(2),
                    Name = reader.GetString(3),
                    Content = reader.GetString(4),
                    Character = reader.GetString(5)
                });
            }
            return stories;
        }

        private int Execute(string sql, params (string Name, object Value)[] parameters)
        {
            using var connection = Open();
            using var command = Command(connection, sql, parameters);
            return command.ExecuteNonQuery();
        }

        private object Scalar(string sql, params (string Name, object Value)[] parameters)
        {
            using var connection = Open();
            using var command = Command(connection, sql, parameters);
            return command.ExecuteScalar();
        }

        private static SqliteCommand Command(SqliteConnection connection, string sql, (string Name, object Value)[] parameters)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            foreach (var (name, value) in parameters)
                command.Parameters.AddWithValue(name, value);
            return command;
        }

        private SqliteConnection Open()
        {
            var connection = new SqliteConnection(_connectionString);
            connection.Open();
            return connection;
        }

        private static string ReadSeed()
        {
            using Stream stream = typeof(GlobalDatabase).Assembly.GetManifestResourceStream("Typing.Master.Core.Seed.sql");
            using var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }
    }
}
