/*
 * Feeds SyncData JSON from a one-request LocalServer and checks how it merges into a fresh
 * database. Lesson data matches rows by lesson and chapter, and essay content matches by name.
 * Entries with no match are appended. A failed or unreachable download leaves every row as it was
 * and throws nothing.
 */
using System.Linq;
using Xunit;

namespace Typing.Master.Core.Tests
{
    public class SyncDataTests
    {
        [Fact]
        public void LessonDataUpdatesRowsByLessonAndChapterAndAddsNewOnes()
        {
            var database = TestDatabase.Create();
            int before = database.GetStories().Count;
            // The second object has lower-case property names and no Character, so the test
            // expects names matched regardless of case and a missing Character stored as empty.
            const string json = "[{\"Lesson\":1,\"Chapter\":\"1.1\",\"Name\":\"New home keys\",\"Content\":\"fj fj\",\"Character\":\"fj\"}," +
                                "{\"lesson\":1,\"chapter\":\"1.9\",\"name\":\"Extra drill\",\"content\":\"jf jf\"}]";
            using var server = new LocalServer(200, json);

            database.SyncData(server.Url);

            var stories = database.GetStories();
            // Only chapter 1.9 is new, and 1.1 is updated in place, so the count grows by exactly
            // one.
            Assert.Equal(before + 1, stories.Count);
            var updated = stories.Single(o => o.Lesson == 1 && o.Chapter == "1.1");
            Assert.Equal(("New home keys", "fj fj", "fj"), (updated.Name, updated.Content, updated.Character));
            var added = stories.Single(o => o.Chapter == "1.9");
            Assert.Equal(("Extra drill", ""), (added.Name, added.Character));
            // SyncData also refreshes LessonList.Lessons in memory to match the stored rows.
            Assert.Equal(stories.Count, LessonList.Lessons.Count);
        }

        [Fact]
        public void ContentUpdatesEssaysByNameAndAddsNewOnesAsEssays()
        {
            var database = TestDatabase.Create();
            var essay = database.GetStories().First(o => o.Lesson == 10);
            string json = "[{\"Name\":\"" + essay.Name + "\",\"Content\":\"Fresh words.\"},{\"Name\":\"A new essay\",\"Content\":\"More words.\"}]";
            using var server = new LocalServer(200, json);

            // With isContent the entries carry only a name and a text, and they are matched
            // against essays.
            database.SyncData(server.Url, isContent: true);

            Assert.Equal("Fresh words.", database.GetStories(essay.ID).Single().Content);
            // The unmatched name is appended last as lesson 10 with its content.
            var added = database.GetStories().Last();
            Assert.Equal((10, "A new essay", "More words."), (added.Lesson, added.Name, added.Content));
        }

        [Fact]
        public void FailedDownloadChangesNothingAndDoesNotThrow()
        {
            var database = TestDatabase.Create();
            var before = database.GetStories().Select(o => (o.ID, o.Name, o.Content)).ToList();
            // The body is valid lesson JSON, so this shows that the 500 status alone keeps the row
            // from changing.
            using var server = new LocalServer(500, "[{\"Lesson\":1,\"Chapter\":\"1.1\",\"Name\":\"x\",\"Content\":\"x\"}]");

            database.SyncData(server.Url);
            // Nothing listens on this address, so the download meets a refused connection.
            database.SyncData(LocalServer.Unreachable, isContent: true);

            Assert.Equal(before, database.GetStories().Select(o => (o.ID, o.Name, o.Content)).ToList());
        }
    }
}
