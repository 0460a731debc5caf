using System;
using System.Collections;
using System.IO;

namespace C1.C1Excel
{
	/// <summary>
	/// Writes BIFF8 records to a stream. The payload is collected between Open and Close;
	/// Close writes it at the stream's current position, split into the record and CONTINUE
	/// records of at most C1XLBook.MAXBIFFLEN bytes.
	/// </summary>
	internal class BiffWriter
	{
		private Stream			_stream;
		private BiffCode		_code;
		private ArrayList		_parts = new ArrayList();	// finished parts of the payload
		private MemoryStream	_part = new MemoryStream();	// the part being written

		internal BiffWriter(Stream stream)
		{
			_stream = stream;
		}

		internal void Open(BiffCode code)
		{
			_code = code;
			_parts.Clear();
			_part = new MemoryStream();
		}

		internal void Close()
		{
			_parts.Add(_part);
			BiffCode code = _code;
			foreach (MemoryStream part in _parts)
			{
				byte[] data = part.ToArray();
				_stream.Write(BitConverter.GetBytes((ushort)code), 0, 2);
				_stream.Write(BitConverter.GetBytes((ushort)data.Length), 0, 2);
				_stream.Write(data, 0, data.Length);
				code = BiffCode.CONTINUE;
			}
			_parts.Clear();
			_part = new MemoryStream();
		}

		// starts a CONTINUE part when the bytes do not fit in the current one
		private bool Fit(int count)
		{
			if (_part.Length + count <= C1XLBook.MAXBIFFLEN)
				return true;
			_parts.Add(_part);
			_part = new MemoryStream();
			return false;
		}

		private void Put(byte[] bytes)
		{
			Fit(bytes.Length);
			_part.Write(bytes, 0, bytes.Length);
		}

		internal void Write(byte value)			{ Put(new byte[] { value }); }
		internal void Write(short value)		{ Put(BitConverter.GetBytes(value)); }
		internal void Write(ushort value)		{ Put(BitConverter.GetBytes(value)); }
		internal void Write(int value)			{ Put(BitConverter.GetBytes(value)); }
		internal void Write(uint value)			{ Put(BitConverter.GetBytes(value)); }
		internal void Write(double value)		{ Put(BitConverter.GetBytes(value)); }

		internal void Write(byte[] bytes)
		{
			foreach (byte b in bytes)
				Write(b);
		}

		/// <summary>
		/// Writes a BIFF8 unicode string with a 2-byte char count: 8-bit chars when all fit,
		/// UTF-16 otherwise.
		/// </summary>
		internal void Write(string value)
		{
			WriteString(value, false);
		}

		/// <summary>
		/// Writes a BIFF8 unicode string with a 1-byte char count.
		/// </summary>
		internal void WriteShortString(string value)
		{
			WriteString(value, true);
		}

		private void WriteString(string value, bool shortLength)
		{
			if (value == null) value = string.Empty;
			byte flags = 0;
			foreach (char ch in value)
				if (ch > 0xFF) flags = 1;
			int width = flags + 1;

			// the header stays with the first char
			Fit((shortLength ? 2 : 3) + (value.Length > 0 ? width : 0));
			if (shortLength) _part.WriteByte((byte)value.Length);
			else _part.Write(BitConverter.GetBytes((ushort)value.Length), 0, 2);
			_part.WriteByte(flags);
			foreach (char ch in value)
			{
				// a CONTINUE inside the chars starts with the flags byte again
				if (!Fit(width))
					_part.WriteByte(flags);
				_part.WriteByte((byte)ch);
				if (width == 2)
					_part.WriteByte((byte)(ch >> 8));
			}
		}
	}
}
