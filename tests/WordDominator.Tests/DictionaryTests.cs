using WordDominator.Core;
using Xunit;

namespace WordDominator.Tests
{
    public class DictionaryTests
    {
        [Fact]
        public void SwedishDictionaryLoadsFromAssetsAndChecksWords()
        {
            // The app opens Assets/<name>.dat through NativePluggers, which WDActivity sets up.
            App.Start();
            Assert.True(Dawg.Instance.LoadDict(Const.SWEDISH_DICT_RAK));
            Assert.True(Dawg.Instance.Checkword("HUS"));
            Assert.True(Dawg.Instance.Checkword("]L"));     // ÖL: Ö is code 29
            Assert.False(Dawg.Instance.Checkword("HUSX"));
            Assert.False(Dawg.Instance.Checkword("STOCKHOLM"));   // a name
        }

        [Fact]
        public void LoadDictReturnsFalseForANameWithoutFile()
        {
            App.Start();
            Assert.False(Dawg.Instance.LoadDict("xx_nosuchdict"));
        }
    }
}
