/*
 * Checks the seed of a new database. Lessons 1 to 9 each hold chapters n.1 to n.5 in order, with
 * names, content and a non-null Character that is filled on at least one row. There are thirty
 * long enough lesson-10 essays whose IDs fit a short. Every character of each story can be typed
 * from the key table.
 */
using System;
using System.Linq;
using Xunit;

namespace Typing.Master.Core.Tests
{
    public class SeedTests
    {
        [Fact]
        public void NewDatabaseHoldsNineLessonsOfFiveChaptersAndThirtyEssaysOfTypeableText()
        {
            var stories = TestDatabase.Create().GetStories();

            for (int lesson = 1; lesson <= 9; lesson++)
            {
                var rows = stories.Where(o => o.Lesson == lesson).ToList();
                Assert.Equal(Enumerable.Range(1, 5).Select(row => $"{lesson}.{row}"), rows.Select(o => o.Chapter));
                Assert.All(rows, o => Assert.False(string.IsNullOrWhiteSpace(o.Name) || string.IsNullOrWhiteSpace(o.Content)));
                Assert.Contains(rows, o => o.Character != "");
                Assert.All(rows, o => Assert.NotNull(o.Character));
            }

            var essays = stories.Where(o => o.Lesson == 10).ToList();
            Assert.Equal(30, essays.Count);
            Assert.All(essays, o => Assert.True(o.Content.Length >= 50 && o.Content.Split(' ').Length >= 60 && o.ID <= short.MaxValue, o.Name));

            // Flattens the texts of all keys into single characters to build the set the contents
            // are checked against.
            var typeable = FormalCons.NextCharValue.Values.SelectMany(o => o).ToHashSet();
            Assert.All(stories, o => Assert.DoesNotContain(o.Content.Concat(o.Character), c => !typeable.Contains(c)));
        }
    }
}
