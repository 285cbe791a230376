/*
 * Checks the tile bag: dealing racks from it until it is empty, and writing it to sock.ser and
 * reading it back.
 */
using System.IO;
using WordDominator.Core;
using Xunit;

namespace WordDominator.Tests
{
    public class SockTests
    {
        [Fact]
        public void RacksAreDealtFromTheWholeTileSetUntilTheBagIsEmpty()
        {
            // Spanish: 100 tiles less CH, LL and RR, which have no letter code, and the two blanks.
            int tiles = 95;
            Sock.InitTileValues(Const.LANGID_ES);
            Sock.Instance.Reset();
            Assert.Equal(tiles, Sock.Instance.Count());

            int dealt = 0;
            Rack rack = null;
            while (Sock.Instance.Count() > 0)
            {
                // Each new Rack draws from the bag, so the loop ends once a deal empties it, and
                // every rack but the last must be full.
                rack = new Rack();
                dealt += rack.Count();
                Assert.Equal(0, rack.letter[30]);   // 30: the blank, '?'
                Assert.True(rack.Count() == Const.RACK_SIZE || Sock.Instance.Count() == 0);
            }
            Assert.Equal(tiles, dealt);
            // With a rack size of 7, 95 % 7 leaves 4 tiles in the last rack.
            Assert.Equal(tiles % Const.RACK_SIZE, rack.Count());
        }

        [Fact]
        public void SavedBagIsReadBackAndAWrongTagGivesNull()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            // The save path comes from Func_DocumentsPath, so pointing it at a new temp folder
            // keeps this file apart from other tests.
            Dawg.Instance.Func_DocumentsPath = () => folder;
            Sock.InitTileValues(Const.LANGID_SE);
            Sock.Instance.Reset();
            // Dealing one rack first makes the saved bag differ from a full one.
            new Rack();

            Assert.True(Sock.Instance.Serialize());
            Sock read = Sock.Deserialize();
            Assert.Equal(Sock.Instance.letter, read.letter);

            // These bytes are a BinaryWriter string, a length of 5 and then "board", which gives a
            // tag other than the bag's, and Deserialize answers it with null.
            File.WriteAllBytes(Path.Combine(folder, "sock.ser"), new byte[] { 5, (byte)'b', (byte)'o', (byte)'a', (byte)'r', (byte)'d' });
            Assert.Null(Sock.Deserialize());
        }
    }
}
