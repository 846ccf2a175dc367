public static class CacheHelper  
{  
    public static int GetCachedValue()
    {
        // Zero means nothing is cached yet, so a provider result of 0 is never kept and the
        // provider is asked again on the next call.
        if(_cachedValue != 0)
        {
            return _cachedValue;
        }
        _cachedValue = ValueProvider.GetCachedValue();
        return _cachedValue;
    }
    
    public static Cell29[,] CreateGrid(System.Collections.Generic.List<System.Collections.Generic.List<Piece>> pieces)
    {
        // Each call allocates a new 8-by-5 array whose elements start at their default values.
        return new Cell29[8, 5];
    }
    
    public static System.Collections.Generic.List<System.Collections.Generic.List<Tile7>> Rows { get; set; } = new System.Collections.Generic.List<System.Collections.Generic.List<Tile7>>();
    
    public static System.Collections.Hashtable Lookup { get; set; }
    = new System.Collections.Hashtable();
    
    /// <summary>
    /// Shared by every caller of GetCachedValue.
    /// </summary>
    private static int _cachedValue { get; set; } = 0;
}
