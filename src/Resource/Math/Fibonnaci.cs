/*
 * Computes the table once, on the first read of Sequence, and returns that same cached array on
 * every later read.
 */
namespace Resource.Math
{
    /// <summary>
    /// The Fibonacci numbers 0, 1, 1, 2, 3, 5, ... as far as an int holds them.
    /// </summary>
    public static class Fibonnaci
    {
        private static int[] sequence;

        public static int[] Sequence
        {
            get
            {
                if (sequence == null)
                {
                    // There are 47 entries: index 46 holds 1836311903, the last value that fits an
                    // int, and the next would overflow.
                    sequence = new int[47];
                    sequence[1] = 1;
                    for (int i = 2; i < sequence.Length; i++)
                    {
                        sequence[i] = sequence[i - 1] + sequence[i - 2];
                    }
                }
                return sequence;
            }
        }
    }
}
