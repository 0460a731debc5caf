using System.Runtime.InteropServices;

namespace mshtml
{
    /// <summary>
    /// The member of the COM interface IHTMLElement that HtmlEditor calls on the document body.
    /// </summary>
    [Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B")]
    [TypeIdentifier]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLElement
    {
        // lFlags 1: the attribute name is matched case-sensitively.
        [DispId(-2147417611)]
        void setAttribute([In] [MarshalAs(UnmanagedType.BStr)] string strAttributeName, [In] object AttributeValue, [In] int lFlags);
    }
}
