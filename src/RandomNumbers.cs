/*
 * Shares one clock-seeded Random and returns integers from ranges whose upper bound is inclusive.
 */
using System;

public static class RandomNumbers
{
    private static Random random = new Random((int)DateTime.Now.Ticks);

    public static int NextDigit()
    {
        return random.Next(0, 10);
    }
    public static int NextUpTo(int max)
    {
        // Next excludes its upper bound, so NextUpTo(6) yields 1 through 6.
        return random.Next(1, max + 1);
    }
    public static int NextBetween(int min, int max)
    {
        return random.Next(min, max + 1);
    }
}
