// Classes that the other files name only as types.
public class Cell29 { }
public class Piece { }
public class Tile7 { }
public class Slot31 { }
public class GridCell18 { }
public class FrameRecord { }
public class TokenInfo2 { }
