using System.Runtime.InteropServices;

namespace mshtml
{
    /// <summary>
    /// 文本范围。对应com的IHTMLTxtRange，如有参考自行查阅。
    /// </summary>
    [Guid("3050F220-98B5-11cf-bb82-00aa00bdce0b")]
    [ComImport]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLTxtRange
    {
        // 嵌入html。
        [DispId(1026)]
        void pasteHTML([In] [MarshalAs(UnmanagedType.BStr)] string html);
    }
}
