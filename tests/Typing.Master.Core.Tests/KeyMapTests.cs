/*
 * Checks the FormalCons key table. A plain key name gives its lower-case letter, a capital or
 * symbol is found only under the other hand's Shift, and unmapped names give null. No two keys
 * share a text. CustomEncode replaces letters and digits and keeps the hyphen.
 */
using System.Linq;
using Xunit;

namespace Typing.Master.Core.Tests
{
    public class KeyMapTests
    {
        [Fact]
        public void KeyNamesGiveTheTextTheyTypeWithTheOtherHandsShift()
        {
            Assert.Equal("a", FormalCons.GetValueForKey("A"));
            Assert.Equal("A", FormalCons.NextCharValue["RightShift|A"]);
            Assert.Equal(":", FormalCons.GetValueForKey("LeftShift|Oem1"));
            Assert.Null(FormalCons.GetValueForKey("LeftShift|A"));
            Assert.Null(FormalCons.GetValueForKey("Return"));

            // The practices look a key up by its text, so each text has one key.
            Assert.Equal(FormalCons.NextCharValue.Count, FormalCons.NextCharValue.Values.Distinct().Count());
            Assert.Equal(1, FormalCons.MaxLengthChar);
        }

        [Fact]
        public void CustomEncodeReplacesLettersAndDigitsAndKeepsTheRest()
        {
            Assert.Equal("Q7-0M", GlobalExtensionMethod.CustomEncode("ab-t9", FormalCons.replacer));
        }
    }
}
