/*
 * Cross-check result: col is the empty square, mask the allowed letter codes as bits, score the
 * adjacent tiles' summed values.
 */
namespace WordDominator.Core
{
    public class Mask
    {
        public int col;
        public int score;
        public int mask;

        public Mask()
        {
        }

        public void Set(int icol, int iscore, int imask)
        {
            col = icol;
            score = iscore;
            mask = imask;
        }
    }
}
