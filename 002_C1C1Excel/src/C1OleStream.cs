using System;
using System.IO;
using System.Runtime.InteropServices;

namespace C1.C1Excel
{
	//------------------------------------------------------------------------
	internal class C1OleStream : Stream, IDisposable
	{
		private const int 
			STREAM_SEEK_SET = 0,
			STREAM_SEEK_CUR = 1,
			STREAM_SEEK_END = 2;

		//--------------------------------------------------------------------
		private UCOMIStream             _stream;
		private long					_position;

		//--------------------------------------------------------------------
		internal C1OleStream(UCOMIStream stream)
		{
			_stream = stream;
		}
		
		//--------------------------------------------------------------------
		public void Dispose()
		{
			_stream = null;
			System.GC.Collect();
		}
 
		public override bool CanRead { get { return true; } }
		public override bool CanWrite { get { return true; } }
		public override bool CanSeek { get { return true; } }
		public override void Flush()
		{
		}
		public override long Length { get { return -1; } }
		public override long Position
		{
			set
			{
				_position = value;
				_stream.Seek(_position, 0, IntPtr.Zero);
			}
			get
			{
				return _position;
			}
		}
		//--------------------------------------------------------------------
		public override int Read(byte[] buf, int offset, int count)
		{
			if (offset == 0)
			{
				Read(buf, count);
				return count;
			}

			byte[] temp = new byte[count];
			this.Read(temp, count);
			for (int c = 0; c < count; c++)
			{
				buf[c + offset] = temp[c];
			}
			return count;
		}
		//--------------------------------------------------------------------
		public override void Write(byte[] buf, int offset, int count)
		{
			if (offset == 0)
			{
				this.Write(buf, count);
				return;
			}

			byte[] temp = new byte[count];
			for (int c = 0; c < count; c++)
			{
				temp[c] = buf[c + offset];
			}
			this.Write(temp, count);
		}

		//--------------------------------------------------------------------
		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					Position = offset;
					break;
				case SeekOrigin.Current:
					Position = Position + offset;
					break;
				case SeekOrigin.End:
					throw new System.NotSupportedException(
						C1.Util.Localization.C1Localizer.GetString("Can't seek to end of stream."));
			}
			return Position;
		}

		//--------------------------------------------------------------------
		public override void SetLength(long value)
		{
			throw new System.NotSupportedException(C1.Util.Localization.C1Localizer.GetString("Can't set stream length."));
		}

		//--------------------------------------------------------------------
		internal void Read(byte[] buf, int count)
		{
			_stream.Read(buf, count, IntPtr.Zero);
			_position += count;
		}
		//--------------------------------------------------------------------
		internal void Write(byte[] buf, int count)
		{
			_stream.Write(buf, count, IntPtr.Zero);
			_position += count;
		}
	}
}
