using Xunit;

namespace Typing.Master.Core.Tests
{
    public class KeyMapTests
    {
        [Theory]
        [InlineData("A", "a")]
        [InlineData("RightShift|A", "A")]
        [InlineData("LeftShift|D1", null)]
        [InlineData("RightShift|D1", "!")]
        [InlineData("LeftShift|Oem1", ":")]
        [InlineData("OemQuotes", "'")]
        [InlineData("Space", " ")]
        [InlineData("Return", null)]
        public void KeyNamesGiveTheTextTheyType(string key, string text)
        {
            Assert.Equal(text, FormalCons.GetValueForKey(key));
            if (text != null)
                Assert.Equal(text, FormalCons.NextCharValue[key]);
        }

        [Fact]
        public void EveryTextHasOneKeyAndTheLongestIsOneCharacter()
        {
            Assert.Equal(FormalCons.NextCharValue.Count, new System.Collections.Generic.HashSet<string>(FormalCons.NextCharValue.Values).Count);
            Assert.Equal(1, FormalCons.MaxLengthChar);
        }

        [Fact]
        public void CustomEncodeReplacesLettersAndDigitsAndKeepsTheRest()
        {
            Assert.Equal("Q7W-0Q", GlobalExtensionMethod.CustomEncode("abc-ta", FormalCons.replacer));
            Assert.Equal("NM", GlobalExtensionMethod.CustomEncode("89", FormalCons.replacer));
        }
    }
}
