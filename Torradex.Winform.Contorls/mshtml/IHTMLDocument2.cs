using System.Runtime.InteropServices;

namespace mshtml
{
    /// <summary>
    /// The members of the browser document's COM interface IHTMLDocument2 that HtmlEditor calls. Declared as a
    /// dispatch interface, so each member binds by its DispId and the members left out need no slots.
    /// </summary>
    [Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
    [TypeIdentifier]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument2
    {
        IHTMLElement body
        {
            [DispId(1004)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        IHTMLSelectionObject selection
        {
            [DispId(1017)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        IHTMLStyleSheetsCollection styleSheets
        {
            [DispId(1069)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        // Whether the command is on at the selection (Bold, JustifyLeft...).
        [DispId(1061)]
        bool queryCommandState([In] [MarshalAs(UnmanagedType.BStr)] string cmdID);

        // The command's value at the selection (font name, size 1 to 7, colour as 0xBBGGRR).
        [DispId(1064)]
        object queryCommandValue([In] [MarshalAs(UnmanagedType.BStr)] string cmdID);

        // Adds a style sheet at the given index (-1 appends it).
        [DispId(1071)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IHTMLStyleSheet createStyleSheet([In] [MarshalAs(UnmanagedType.BStr)] string bstrHref, [In] int lIndex);
    }
}
