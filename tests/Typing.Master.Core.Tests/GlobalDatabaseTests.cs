/*
 * Exercises GlobalDatabase on a new database file in the temp folder for each test. It covers the
 * seed and default settings on first open, settings where the last save wins, and adding,
 * renaming, updating and deleting essays with their error strings. It also covers reading the user
 * from the UserInfo setting, with completed chapters kept once each.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Typing.Master.Core.Tests
{
    public class GlobalDatabaseTests
    {
        [Fact]
        public void NewDatabaseHasItsTablesSeedAndDefaultSettingsOnce()
        {
            // A unique file name, so the seed found below can only come from opening this empty
            // file.
            string connection = "Data Source=" + Path.Combine(Path.GetTempPath(), "tm-" + Guid.NewGuid() + ".db");
            var database = new GlobalDatabase(connection);

            var stories = database.GetStories();
            Assert.Contains(stories, o => o.Lesson == 1 && o.Chapter == "1.1");
            Assert.Contains(stories, o => o.Lesson == 10);
            Assert.True(Convert.ToInt32(database.GetSetting("FontSize")) > 0);
            // ChunkSize gets a default of "30" without ever being saved.
            Assert.Equal("30", database.GetSetting(AllSetting.ChunkSize.ToString()));

            // Opening the same file again keeps it as it is instead of loading the seed twice.
            Assert.Equal(stories.Count, new GlobalDatabase(connection).GetStories().Count);
            // GetStories with an ID returns just the row with that ID.
            Assert.Equal(stories.First().Name, database.GetStories(stories.First().ID).Single().Name);
        }

        [Fact]
        public void SettingIsEmptyUntilSavedAndTheLastSaveWins()
        {
            var database = TestDatabase.Create();
            // An unknown setting reads as the empty string, not null.
            Assert.Equal("", database.GetSetting("NoSuchSetting"));

            database.SaveSetting(AllSetting.NoWord, "10");
            database.SaveSetting(AllSetting.NoWord, "15");

            Assert.Equal("15", database.GetSetting(AllSetting.NoWord.ToString()));
        }

        [Fact]
        public void EssaysAreAddedLastRefusedTwiceByNameUpdatedAndDeleted()
        {
            var database = TestDatabase.Create();

            // An empty string from SaveLessonData means success; a refusal returns a message such
            // as LSN_ESSAY_NAME_EXISTS.
            Assert.Equal("", database.SaveLessonData("My trip", "We went to the hills."));
            // A new essay is stored last, as lesson 10 with an empty Character.
            var saved = database.GetStories().Last();
            Assert.Equal((10, "My trip", "We went to the hills."), (saved.Lesson, saved.Name, saved.Content));
            Assert.Equal("", saved.Character);

            Assert.Equal(GlobalCons.LSN_ESSAY_NAME_EXISTS, database.SaveLessonData("My trip", "Other text."));
            Assert.Single(database.GetStories(), o => o.Name == "My trip");

            Assert.Equal("", database.SaveLessonData("My garden", "Roses and mint."));
            int gardenId = database.GetStories().Last().ID;
            // Renaming the garden essay to the trip essay's name is refused even though the IDs
            // differ, while keeping its own name is allowed.
            Assert.Equal(GlobalCons.LSN_ESSAY_NAME_EXISTS, database.UpdateLessonData("My trip", "Roses.", gardenId));
            Assert.Equal("", database.UpdateLessonData("My garden", "Roses, mint and beans.", gardenId));
            Assert.Equal("Roses, mint and beans.", database.GetStories(gardenId).Single().Content);

            database.DeleteLessonStory(gardenId);
            Assert.Empty(database.GetStories(gardenId));
            // Updating a deleted ID gives LSN_ESSAY_NOT_FOUND rather than adding the essay back.
            Assert.Equal(GlobalCons.LSN_ESSAY_NOT_FOUND, database.UpdateLessonData("My garden", "Gone.", gardenId));
        }

        [Fact]
        public void UserDetailIsReadFromUserInfoAndKeepsEachCompletedChapterOnce()
        {
            var database = TestDatabase.Create();
            Assert.Null(database.LoadUserDetail());
            database.SaveSetting(AllSetting.UserInfo, "ann@example.org|9876543210");
            // Two '|'-separated parts still give null. The four-part value below gives a user read
            // as email, mobile and name, with an empty Completed.
            Assert.Null(database.LoadUserDetail());

            database.SaveSetting(AllSetting.UserInfo, "ann@example.org|9876543210|Ann|Q7W3");
            var user = database.LoadUserDetail();
            // LoadUserDetail also puts its result in the static GlobalDatabase.UserDetail, which
            // RequiredPage reads.
            Assert.Same(user, GlobalDatabase.UserDetail);
            Assert.Equal(("Ann", "ann@example.org", "9876543210", ""), (user.Name, user.Email, user.Mobile, user.Completed));

            database.AddCompletedLesson("1.1");
            database.AddCompletedLesson("1.2");
            database.AddCompletedLesson("1.1");

            // The repeated 1.1 is not added again, and each chapter is followed by a comma.
            Assert.Equal("1.1,1.2,", database.LoadUserDetail().Completed);
        }
    }
}
