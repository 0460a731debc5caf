/*
 * Wraps an OpenMcdf root storage so the workbook code can open or create a compound file and reach
 * its named streams as C1OleStream objects. Instances come only from Open or Create, whose private
 * constructor takes ownership of the RootStorage. Streams are created or opened from that storage,
 * and Dispose releases it and clears the field, so a second Dispose does nothing.
 */
using System;
using System.IO;
using OpenMcdf;

namespace C1.C1Excel
{
	//--------------------------------------------------------------------
	// compound file (structured storage) holding the workbook stream, read and
	// written with OpenMcdf
	internal class C1OleStorage : IDisposable
	{
		/// <summary>
		/// Null after Dispose; CreateStream and OpenStream dereference it directly, so they must be
		/// called before Dispose.
		/// </summary>
		RootStorage						_stg = null;

		//--------------------------------------------------------------------
		private C1OleStorage(RootStorage stg)
		{
			_stg = stg;
		}

		//--------------------------------------------------------------------
		internal static C1OleStorage Open(string fileName)
		{
			try
			{
				// Opened read-only; both format errors from OpenMcdf below become the same
				// localized ApplicationException.
				return new C1OleStorage(RootStorage.OpenRead(fileName));
			}
			catch (FileFormatException)
			{
				// file exists but is not a compound file
				throw new ApplicationException(
					C1.Util.Localization.C1Localizer.GetString("Invalid File Format."));
			}
			catch (EndOfStreamException)
			{
				// file too short to hold a compound file header
				throw new ApplicationException(
					C1.Util.Localization.C1Localizer.GetString("Invalid File Format."));
			}
		}

		//--------------------------------------------------------------------
		internal static C1OleStorage Create(string fileName)
		{
			// Version 3 compound files use 512-byte sectors.
			return new C1OleStorage(RootStorage.Create(fileName, OpenMcdf.Version.V3));
		}

		//--------------------------------------------------------------------
		public void Dispose()
		{
			// disposing the root storage flushes and closes the file
			if (_stg != null)
				_stg.Dispose();
			_stg = null;
		}

		//--------------------------------------------------------------------
		internal C1OleStream CreateStream(string streamName)
		{
			return new C1OleStream(_stg.CreateStream(streamName));
		}

		//--------------------------------------------------------------------
		internal C1OleStream OpenStream(string streamName)
		{
			CfbStream stream;
			// TryOpenStream reports a missing stream as false instead of throwing, so the name can
			// go into the message, e.g. streamName "Book" gives "Failed to open stream. (Book)."
			if (!_stg.TryOpenStream(streamName, out stream))
			{
				string msg = string.Format("{0} ({1}).", 
					C1.Util.Localization.C1Localizer.GetString("Failed to open stream."), streamName);
				throw new System.ArgumentException(msg);
			}

			return new C1OleStream(stream);
		}
	}
}
