/*
 * Holds parser state in public and private properties: a hashtable, a 5-by-29 grid, a stack of
 * frame records and an int-to-int dictionary, all created empty with the object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Windows.Forms;

public class ParserState5
{
    //イベントコードに応じた頻度
    public Hashtable Lookup { get; set; } = new Hashtable();
    //長短期ステータス記録
    private GridCell18 [,] StatusGrid { get; set; } = new GridCell18[5, 29];
    //スタック
    public Stack<FrameRecord> History { get; set; } = new Stack<FrameRecord>();
    //取得したイベントコード列に対するイベントコード頻度を保持
    private Dictionary<int, int> EventFrequencies { get; set; } = new Dictionary<int, int>(); 
    //コンストラクタ
    public ParserState5()
    {

    }

    /// <summary>
    /// Each call returns a new empty dictionary, so no two callers share one instance.
    /// </summary>
    private Dictionary<int, int> CreateFrequencyTable(TokenInfo2[] tokens)
    {
        return new Dictionary<int, int>();
    }
}
