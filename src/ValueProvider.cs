/// <summary>
/// Each call returns a new RandomNumbers.NextDigit value; nothing is stored between calls.
/// </summary>
public static class ValueProvider
{
    public static int GetCachedValue()
    {
        return RandomNumbers.NextDigit();
    }
}
