using System.Collections.Generic;

namespace JianYingSRT
{
    /// <summary>
    /// Window1.MyEvent: the Num values of the ticked rows.
    /// </summary>
    public delegate void MyDelegate(List<int> selectUid);

    /// <summary>
    /// Window2.myDFS: "Func", then the selected draft's json file when one is selected.
    /// </summary>
    public delegate void MyDelegateFS(List<string> strings);
}
