/// <summary>
/// A single process-wide string that any code can read or replace.
/// </summary>
public static class AppSettings
{
    public static string Value { get; set; }
}
