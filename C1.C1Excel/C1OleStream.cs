/*
 * Wraps another stream and hands every read, write, seek, flush, length and position call straight
 * to it. It adds two behaviours of its own: disposing also disposes the wrapped stream, and
 * setting the length is refused.
 */
using System;
using System.IO;

namespace C1.C1Excel
{
	//------------------------------------------------------------------------
	// a stream inside a C1OleStorage
	internal class C1OleStream : Stream
	{
		//--------------------------------------------------------------------
		private Stream					_stream;

		//--------------------------------------------------------------------
		internal C1OleStream(Stream stream)
		{
			_stream = stream;
		}
		
		//--------------------------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			// The wrapped stream is disposed only on an explicit dispose. The field is cleared in
			// both cases, so later calls through this wrapper fail on a null reference.
			if (disposing && _stream != null)
				_stream.Dispose();
			_stream = null;
			base.Dispose(disposing);
		}
 
		/// <summary>
		/// These flags are fixed at true whatever the wrapped stream supports.
		/// </summary>
		public override bool CanRead { get { return true; } }
		public override bool CanWrite { get { return true; } }
		public override bool CanSeek { get { return true; } }
		public override void Flush()
		{
			_stream.Flush();
		}
		public override long Length { get { return _stream.Length; } }
		public override long Position
		{
			set
			{
				_stream.Position = value;
			}
			get
			{
				return _stream.Position;
			}
		}
		//--------------------------------------------------------------------
		// returns the number of bytes read, 0 at the end of the stream
		public override int Read(byte[] buf, int offset, int count)
		{
			// The count can be less than requested.
			return _stream.Read(buf, offset, count);
		}
		//--------------------------------------------------------------------
		public override void Write(byte[] buf, int offset, int count)
		{
			_stream.Write(buf, offset, count);
		}

		//--------------------------------------------------------------------
		public override long Seek(long offset, SeekOrigin origin)
		{
			return _stream.Seek(offset, origin);
		}

		//--------------------------------------------------------------------
		public override void SetLength(long value)
		{
			// Always throws, so the length can change only by writing past the end.
			throw new System.NotSupportedException(C1.Util.Localization.C1Localizer.GetString("Can't set stream length."));
		}
	}
}
