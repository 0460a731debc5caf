using System;
using System.Runtime.InteropServices;

namespace mshtml
{
    /// <summary>
    /// 表示选择操作。对应com的IHTMLSelectionObject，如有参考自行查阅。
    /// 解决：无法保存当前片段类型的实现。
    /// </summary>
    [Guid("3050F25A-98B5-11CF-BB82-00AA00BDCE0B")]
    [TypeIdentifier]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLSelectionObject
    {
        /// <summary>
        /// DispId values must match the COM interface, so renumbering breaks the binding.
        /// </summary>
        [DispId(1001)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object createRange();

        string type
        {
            // The property is read-only and comes back as a BSTR.
            [DispId(1004)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
