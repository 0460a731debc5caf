using System;
using System.Runtime.InteropServices;

namespace C1.C1Excel
{
	//--------------------------------------------------------------------
	internal class C1OleStorage : IDisposable
	{
		internal const int
			STGM_DIRECT				= 0x00000000,
			STGM_TRANSACTED			= 0x00010000,
			STGM_SIMPLE				= 0x08000000,
			STGM_READ				= 0x00000000,
			STGM_WRITE				= 0x00000001,
			STGM_READWRITE			= 0x00000002,
			STGM_SHARE_DENY_NONE	= 0x00000040,
			STGM_SHARE_DENY_READ	= 0x00000030,
			STGM_SHARE_DENY_WRITE	= 0x00000020,
			STGM_SHARE_EXCLUSIVE	= 0x00000010,
			STGM_PRIORITY			= 0x00040000,
			STGM_DELETEONRELEASE	= 0x04000000,
			STGM_CREATE				= 0x00001000,
			STGM_CONVERT			= 0x00020000,
			STGM_FAILIFTHERE		= 0x00000000,
			STGM_NOSNAPSHOT			= 0x00200000;

		//--------------------------------------------------------------------
		[DllImport("OLE32.DLL")]
			private static extern int StgCreateDocfile(
			[MarshalAs(UnmanagedType.LPWStr)] string wcsName,       
			int grfMode,                                            
			int reserved,
			out UCOMIStorage storage);                 

		[DllImport("OLE32.DLL")]
		private static extern int StgOpenStorage(
			[MarshalAs(UnmanagedType.LPWStr)] string wcsName,       
			IntPtr pstgPriority,   // must be NULL
			int grfMode,                                           
			IntPtr snbExclude,     // must be NULL                                
			int reserved,
			out UCOMIStorage storage);                 
		
		UCOMIStorage					_stg = null;

		//--------------------------------------------------------------------
		private C1OleStorage(UCOMIStorage stg)
		{
			_stg = stg;
		}

		//--------------------------------------------------------------------
		internal static C1OleStorage Open(string fileName)
		{
			int grfMode = STGM_PRIORITY;
			UCOMIStorage storage = null;

			int rtn = StgOpenStorage(fileName, IntPtr.Zero, grfMode, 
				IntPtr.Zero, 0, out storage);

			// Handle any error generated here. 
			if (rtn != 0 || storage == null)
			{
				throw new System.IO.IOException(
					C1.Util.Localization.C1Localizer.GetString("Failed to open storage file."));
			}

			return new C1OleStorage(storage);
		}

		//--------------------------------------------------------------------
		internal static C1OleStorage Create(string fileName)
		{
			int grfMode = STGM_READWRITE | STGM_CREATE | STGM_SHARE_EXCLUSIVE;
			UCOMIStorage storage = null;
			
			int hr = StgCreateDocfile(fileName, grfMode, 0, out storage);
			
			// Handle any error generated here. 
			if (hr != 0 || storage == null)
			{
				throw new System.IO.IOException(
					C1.Util.Localization.C1Localizer.GetString("Failed to create storage file."));
			}

			return new C1OleStorage(storage);
		}

		//--------------------------------------------------------------------
		public void Dispose()
		{
			try
			{
				int hr = _stg.Commit(0);
			}
			catch (System.Exception)
			{
			}
			
			_stg = null;
			System.GC.Collect();

			// MUST make sure memory has been released
			// (just calling .Collect will not do it put once but
			// instead will just keep trying)...
			long mem = System.GC.GetTotalMemory(true);
			for (int i = 0; i < 10; i++)
			{
				long n = mem;
				mem = System.GC.GetTotalMemory(true);
				if (mem == n) break;
			}
		}

		//--------------------------------------------------------------------
		internal C1OleStream CreateStream(string streamName)
		{
			int grfMode = STGM_READWRITE | STGM_CREATE | STGM_SHARE_EXCLUSIVE;
			UCOMIStream stream = null;

			int rtn = _stg.CreateStream(streamName, grfMode, 0, 0, out stream);

			if (rtn != 0 || stream == null)
			{
				string msg = string.Format("{0} ({1}).", 
					C1.Util.Localization.C1Localizer.GetString("Failed to create stream."), streamName);
				throw new System.ArgumentException(msg);
			}

			return new C1OleStream(stream);
		}

		//--------------------------------------------------------------------
		internal C1OleStream OpenStream(string streamName)
		{
			int grfMode = STGM_READ | STGM_SHARE_EXCLUSIVE;
			UCOMIStream stream = null;

			int rtn = _stg.OpenStream(streamName, IntPtr.Zero, grfMode, 0, out stream);

			if (rtn != 0 || stream == null)
			{
				string msg = string.Format("{0} ({1}).", 
					C1.Util.Localization.C1Localizer.GetString("Failed to open stream."), streamName);
				throw new System.ArgumentException(msg);
			}

			return new C1OleStream(stream);
		}
	}
}
