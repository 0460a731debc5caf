using System;
using System.Runtime.InteropServices;

namespace Torradex.Winform.Contorls.Attachment
{
    /// <summary>
    /// Windows 消息函数（摄像头窗口使用）
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
