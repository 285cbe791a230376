/*
 * A candidate or played move: a list of tiles plus its score. Row fills moves through Update, and
 * Board.Place reads the tiles as 1-based indexes. Make0Based and Make1Based shift every non-null
 * tile by one to switch between 1-based and 0-based coordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WordDominator.Core
{
    [Serializable]
    public class Move
    {
        private List<DTile> tiles = new List<DTile>();
        public int score;

        public Move()
        {            
        }

        public List<DTile> Tiles
        {
            get
            {
                return tiles;
            }
            set
            {
                tiles = value;
            }
        }
        public int TileCount()
        {
            // The Tiles setter accepts null, so the count is guarded.
            if (Tiles != null)
                return Tiles.Count();

            return 0;
        }

        public void AddTile(DTile tile)
        {
            if (tiles == null)
                tiles = new List<DTile>();

            // If this function is called twice with the same tile (x, y and letter) then the tile will only be counted once.
            foreach (var t in tiles)
            {
                if (t != null && tile.x == t.x && tile.y == t.y && tile.letter == t.letter)
                    return;
            }

            tiles.Add(tile);
        }

        /// <summary>
        /// Stores a new list built from the sequence, so later changes to the source do not alter
        /// this move.
        /// </summary>
        public void Update(IEnumerable<DTile> tiles, int iscore)
        {
            this.tiles = tiles.ToList();
            score = iscore;
        }

        public void Clear()
        {
            RemoveAll();
            score = 0;
        }

        public void RemoveAll()
        {
            tiles.Clear();
        }

        /// <summary>
        /// An id at or past the end gives null; a negative id throws.
        /// </summary>
        public DTile ObjectAtIndex(int id)
        {
            if (id >= tiles.Count)
                return null;

            return tiles.ElementAt(id);
        }

        /// <summary>
        /// The conversion is not tracked, so a second call shifts again.
        /// </summary>
        public void Make0Based()
        {
            foreach (var t in tiles)
            {
                if (t == null) 
                    continue;

                t.x -= 1;
                t.y -= 1;
            }
        }

        public void Make1Based()
        {            
            foreach (var t in tiles)
            {
                if (t == null)
                    continue;

                t.x += 1;
                t.y += 1;
            }
        }

        public void Remove(DTile tile)
        {
            tiles.Remove(tile);
        }
    }
}
