using System.Runtime.InteropServices;

namespace mshtml
{
    /// <summary>
    /// The member of the COM interface IHTMLStyleSheetsCollection that HtmlEditor reads: how many style sheets the
    /// page has.
    /// </summary>
    [Guid("3050F37E-98B5-11CF-BB82-00AA00BDCE0B")]
    [TypeIdentifier]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLStyleSheetsCollection
    {
        int length
        {
            [DispId(1001)]
            get;
        }
    }
}
