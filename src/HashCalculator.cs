public static class HashCalculator
{
    /// <summary>
    /// The starting value of every hash; the form sets it from its title length.
    /// </summary>
    public static int Seed { get; set; }

    public static int Compute(string text)
    {
        unchecked
        {
            int hash = Seed;
            foreach (char c in text)
            {
                hash = hash * 31 + c;
            }
            return hash;
        }
    }
}
