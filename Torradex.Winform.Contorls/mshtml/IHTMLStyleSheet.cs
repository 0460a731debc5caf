/*
 * Declares an IDispatch-bound view of the COM style sheet interface whose one member, cssText,
 * reads and replaces the sheet's CSS text as a string.
 */
using System;
using System.Runtime.InteropServices;

namespace mshtml
{
    /// <summary>
    /// 样式表。对应com的IHTMLStyleSheet，如有参考自行查阅。
    /// 解决：语法错误问题。
    /// </summary>
    [Guid("3050F2E3-98B5-11CF-BB82-00AA00BDCE0B")]
    [TypeIdentifier]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLStyleSheet
    {
        string cssText
        {
            [DispId(1014)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;

            // The setter reuses DispId 1014, so the get and the set reach the same dispatch
            // member.
            [DispId(1014)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
