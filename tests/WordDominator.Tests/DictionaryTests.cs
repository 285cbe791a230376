using System;
using System.IO;
using WordDominator.Core;
using Xunit;

namespace WordDominator.Tests
{
    public class DictionaryTests
    {
        // As the app does, but from Assets/ in the test's output folder (null when there is no such file).
        static void OpenFromAssets()
        {
            Dawg.Instance.Func_GetDictionaryPath = null;
            Dawg.Instance.Func_OpenDictionaryStream = name =>
            {
                string path = Path.Combine(AppContext.BaseDirectory, "Assets", name + ".dat");
                return File.Exists(path) ? File.OpenRead(path) : null;
            };
        }

        [Fact]
        public void SwedishDictionaryLoadsFromAssetsAndChecksWords()
        {
            OpenFromAssets();
            Assert.True(Dawg.Instance.LoadDict(Const.SWEDISH_DICT_RAK));
            Assert.True(Dawg.Instance.Checkword("HUS"));
            Assert.True(Dawg.Instance.Checkword("]L"));     // ÖL: Ö is code 29
            Assert.False(Dawg.Instance.Checkword("HUSX"));
        }

        [Fact]
        public void LoadDictReturnsFalseForANameWithoutFile()
        {
            OpenFromAssets();
            Assert.False(Dawg.Instance.LoadDict("xx_nosuchdict"));
        }
    }
}
