/*
 * Drives an avicap32 capture window inside a host window to preview, snapshot and record camera
 * video. The constructors only store the parent handle and bounds. Start creates the window,
 * connects the driver and enables preview, and the later methods send capture messages to that
 * window through NativeMethods.SendMessage. Call Start first, then GrabImage or Kinescope and
 * StopKinescope, then Stop. The static IsCameraConnected works on its own, asking the COM system
 * device enumerator for video input devices.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Torradex.Winform.Contorls.Util;

namespace Torradex.Winform.Contorls.Attachment
{
	#region avicap32.dll

	public class CaptureUtil
	{
    #region Message define

    /// <summary>
    /// Capture messages are offsets from WM_USER; for example, WM_CAP_SAVEDIB is 0x0400 + 25 =
    /// 0x0419.
    /// </summary>
    const int WM_USER = 0x0400;
    const int WS_CHILD = 0x40000000;
    const int WS_VISIBLE = 0x10000000;

    const int WM_CAP_START = WM_USER;
    const int WM_CAP_STOP = WM_USER + 68;
    const int WM_CAP_DRIVER_CONNECT = WM_USER + 10;
    const int WM_CAP_DRIVER_DISCONNECT = WM_USER + 11;
    const int WM_CAP_SAVEDIB = WM_USER + 25;
    const int WM_CAP_GRAB_FRAME = WM_USER + 60;
    const int WM_CAP_SEQUENCE = WM_USER + 62;
    const int WM_CAP_FILE_SET_CAPTURE_FILEA = WM_USER + 20;
    const int WM_CAP_SEQUENCE_NOFILE = WM_USER + 63;
    const int WM_CAP_SET_OVERLAY = WM_USER + 51;
    const int WM_CAP_SET_PREVIEW = WM_USER + 50;
    const int WM_CAP_SET_CALLBACK_VIDEOSTREAM = WM_USER + 6;
    const int WM_CAP_SET_CALLBACK_ERROR = WM_USER + 2;
    const int WM_CAP_SET_CALLBACK_STATUSA = WM_USER + 3;
    const int WM_CAP_SET_CALLBACK_FRAME = WM_USER + 5;
    const int WM_CAP_SET_SCALE = WM_USER + 53;
    const int WM_CAP_SET_PREVIEWRATE = WM_USER + 52;

    public static Guid VideoInputDevice = new Guid(0x860bb310, 0x5d01, 0x11d0, 0xBD, 0x3B, 0x00, 0xA0, 0xC9, 0x11, 0xCE, 0x86);
    public static Guid SystemDeviceEnum = new Guid(0x62BE5D10, 0x60EB, 0x11d0, 0xBD, 0x3B, 0x00, 0xA0, 0xC9, 0x11, 0xCE, 0x86);

		[DllImport("avicap32.dll")]
		private static extern IntPtr capCreateCaptureWindowA(byte [] lpszWindowName,int dwStyle, int x,int y, int nWidth, int nHeight, IntPtr hWndParent, int nID); 
		
		[DllImport("avicap32.dll")]
		private static extern int capGetVideoFormat(IntPtr hWnd, IntPtr psVideoFormat, int wSize);
    #endregion

    /// <summary>
    /// Capture window handle set by CreateCapture; every message-sending method targets it, so it
    /// is zero until Start succeeds.
    /// </summary>
    private IntPtr hWndC;
    private IntPtr mControlPtr;

    private int mWidth;
    private int mHeight;
    private int mLeft;
    private int mTop;
    /// <summary>
    /// Cleared by Stop; while it is set, CreateCapture makes no second window.
    /// </summary>
    bool mStarted = false;


    #region CaptureUtil

    public CaptureUtil(IntPtr handle, int left, int top, int width, int height)
		{
      mControlPtr = handle;
      mWidth = width;
      mHeight = height;
      mLeft = left;
      mTop = top;
		}

    /// <summary>
    /// The capture area covers the whole control from its top-left corner.
    /// </summary>
    public CaptureUtil(Control control)
    {
      mControlPtr = control.Handle;
      mWidth = control.Width;
      mHeight = control.Height;
      mLeft = 0;
      mTop = 0;
    }

    public static bool IsCameraConnected()
    {
      int hr;
      object systemDeviceEnum = null;
      ICreateDevEnum enumerator = null;
      UCOMIEnumMoniker enumMoniker = null;
System.Type systemDeviceEnumType;
      try
      {
        systemDeviceEnumType = System.Type.GetTypeFromCLSID(SystemDeviceEnum);
        if(systemDeviceEnumType == null)
          throw new NotImplementedException("找不到相关驱动");

        systemDeviceEnum = System.Activator.CreateInstance(systemDeviceEnumType);
        enumerator = (ICreateDevEnum)systemDeviceEnum;

        // Only S_OK (0) counts as connected; a nonzero result, such as S_FALSE when the category
        // has no devices, returns false.
        hr = enumerator.CreateClassEnumerator(ref VideoInputDevice, out enumMoniker, 0);
        if(hr == 0)
        {
          return(true);
        }
        else
        {
          return(false);
        }
      }
      finally
      {
        // Runs on both return and exception, releasing the COM objects.
        enumerator = null;
        if(enumMoniker != null)
          Marshal.ReleaseComObject(enumMoniker);
        enumMoniker = null;
        if(systemDeviceEnum != null)
          Marshal.ReleaseComObject(systemDeviceEnum);
        systemDeviceEnum = null;
      }
    }

    #endregion

    #region 打开视频

    public bool Start()
		{
      int i = 0;

      // Tries up to five times, pausing 100 ms after each attempt, so a failing camera costs about
      // half a second.
      while (!mStarted && i < 5)
      {
        CreateCapture();

        i++;

        System.Threading.Thread.Sleep(100);
      }

      return mStarted;
		}

    private void CreateCapture()
    {
			if(mStarted==true)return;
      byte[] lpszName = new byte[100];
			hWndC = capCreateCaptureWindowA(lpszName,WS_CHILD | WS_VISIBLE,
        mLeft,mTop,mWidth,mHeight,mControlPtr, 0);	
			// A zero handle means no window was created, so mStarted stays false and Start
			// retries.
			if (hWndC.ToInt32() != 0)
			{
        // A zero lParam clears the stream, error and status callbacks before the driver is
        // connected.
        NativeMethods.SendMessage(hWndC,WM_CAP_SET_CALLBACK_VIDEOSTREAM,new IntPtr(0),new IntPtr(0));
        NativeMethods.SendMessage(hWndC, WM_CAP_SET_CALLBACK_ERROR, new IntPtr(0), new IntPtr(0));
				NativeMethods.SendMessage(hWndC,WM_CAP_SET_CALLBACK_STATUSA,new IntPtr(0),new IntPtr(0));
				NativeMethods.SendMessage(hWndC,WM_CAP_DRIVER_CONNECT,new IntPtr(0),new IntPtr(0));
				// A 66 ms preview rate gives about 15 frames per second.
				NativeMethods.SendMessage(hWndC,WM_CAP_SET_SCALE,new IntPtr(1),new IntPtr(0));
				NativeMethods.SendMessage(hWndC,WM_CAP_SET_PREVIEWRATE,new IntPtr(66),new IntPtr(0));
				NativeMethods.SendMessage(hWndC,WM_CAP_SET_OVERLAY,new IntPtr(1),new IntPtr(0));
				NativeMethods.SendMessage(hWndC,WM_CAP_SET_PREVIEW,new IntPtr(1),new IntPtr(0));
			
        mStarted = true;
			}
    }

    #endregion

    #region 关闭视频

    public void Stop()
		{
			NativeMethods.SendMessage(hWndC,WM_CAP_DRIVER_DISCONNECT,new IntPtr(0),new IntPtr(0));
      // Clearing the flag lets a later Start run CreateCapture again.
      mStarted = false;
		}

    #endregion

    #region 抓图

    public void GrabImage(string path)
		{
			// The path is copied to unmanaged ANSI memory for lParam and freed after the
			// synchronous SendMessage returns.
			IntPtr p = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(path);
			NativeMethods.SendMessage(hWndC, WM_CAP_SAVEDIB, new IntPtr(0),p);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
		}
    #endregion

    #region 录制视频
    public void Kinescope(string path)
		{
			IntPtr p = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(path);
			// The file name is set and its buffer freed before WM_CAP_SEQUENCE starts recording
			// into that file.
			NativeMethods.SendMessage(hWndC, WM_CAP_FILE_SET_CAPTURE_FILEA, new IntPtr(0),p);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
			NativeMethods.SendMessage(hWndC, WM_CAP_SEQUENCE, new IntPtr(0), new IntPtr(0));
		}

    public void StopKinescope()
		{
			// Ends the capture begun by Kinescope.
			NativeMethods.SendMessage(hWndC, WM_CAP_STOP, new IntPtr(0), new IntPtr(0));
		}
    #endregion
	}
	#endregion
}
