/*
 * COM interop interface whose method outputs a moniker enumerator; PreserveSig hands back the
 * HRESULT as an int instead of throwing.
 */
using System.Runtime.InteropServices;

namespace Torradex.Winform.Contorls.Attachment
{
    [ComVisible(true), ComImport, Guid("29840822-5B84-11D0-BD3B-00A0C911CE86"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICreateDevEnum
    {
        [PreserveSig]
        int CreateClassEnumerator([In] ref System.Guid pType, out UCOMIEnumMoniker ppEnumMoniker, [In]int dwFlags);
    }
}
