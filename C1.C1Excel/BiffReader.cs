using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace C1.C1Excel
{
	/// <summary>
	/// Reads BIFF8 records from a stream, one at a time. Each record's payload is held with the
	/// CONTINUE records that follow it merged in; the Read methods work inside that payload.
	/// </summary>
	internal class BiffReader
	{
		private Stream		_stream;
		private BiffCode	_code;
		private byte[]		_data = new byte[0];
		internal int		_size;		// payload length, CONTINUE records included
		private int			_pos;		// offset inside the payload
		private HashSet<int>	_bounds = new HashSet<int>();	// payload offsets where a CONTINUE began
		private byte[]		_header = new byte[4];

		internal BiffReader(Stream stream)
		{
			_stream = stream;
		}

		/// <summary>
		/// Code of the current record; EOF at the end of the stream.
		/// </summary>
		internal BiffCode Code
		{
			get { return _code; }
		}

		/// <summary>
		/// Offset inside the current record's payload.
		/// </summary>
		internal long Position
		{
			get { return _pos; }
			set { _pos = (int)value; }
		}

		/// <summary>
		/// Reads the next record and the CONTINUE records after it.
		/// </summary>
		internal void Read()
		{
			_pos = 0;
			_bounds.Clear();
			if (!ReadHeader())
			{
				_code = BiffCode.EOF;
				_size = 0;
				return;
			}
			_code = (BiffCode)BitConverter.ToUInt16(_header, 0);
			MemoryStream ms = new MemoryStream();
			ReadPayload(ms, BitConverter.ToUInt16(_header, 2));
			for (;;)
			{
				long mark = _stream.Position;
				if (!ReadHeader() || (BiffCode)BitConverter.ToUInt16(_header, 0) != BiffCode.CONTINUE)
				{
					_stream.Position = mark;
					break;
				}
				_bounds.Add((int)ms.Length);
				ReadPayload(ms, BitConverter.ToUInt16(_header, 2));
			}
			_data = ms.ToArray();
			_size = _data.Length;
		}

		private bool ReadHeader()
		{
			int n = 0, r;
			while (n < 4 && (r = _stream.Read(_header, n, 4 - n)) > 0)
				n += r;
			return n == 4;
		}

		private void ReadPayload(MemoryStream ms, int length)
		{
			byte[] buf = new byte[length];
			int n = 0, r;
			while (n < length && (r = _stream.Read(buf, n, length - n)) > 0)
				n += r;
			ms.Write(buf, 0, n);
		}

		// reads past the end of the payload give zeros
		internal byte ReadByte()
		{
			byte b = _pos < _size ? _data[_pos] : (byte)0;
			_pos++;
			return b;
		}

		internal byte[] ReadBytes(int count)
		{
			byte[] buf = new byte[count];
			for (int i = 0; i < count; i++)
				buf[i] = ReadByte();
			return buf;
		}

		internal ushort ReadUInt16()
		{
			return (ushort)(ReadByte() | (ReadByte() << 8));
		}

		internal short ReadInt16()
		{
			return (short)ReadUInt16();
		}

		internal uint ReadUInt32()
		{
			return ReadUInt16() | ((uint)ReadUInt16() << 16);
		}

		internal int ReadInt32()
		{
			return (int)ReadUInt32();
		}

		internal double ReadDouble()
		{
			return BitConverter.ToDouble(ReadBytes(8), 0);
		}

		/// <summary>
		/// Reads an RK number: bit 0 means divide by 100, bit 1 a 30-bit integer, otherwise the
		/// upper 30 bits are the high bits of a double.
		/// </summary>
		internal double ReadRK()
		{
			uint rk = ReadUInt32();
			double value = (rk & 2) != 0
				? (double)((int)rk >> 2)
				: BitConverter.Int64BitsToDouble((long)(rk & 0xFFFFFFFC) << 32);
			return (rk & 1) != 0 ? value / 100 : value;
		}

		/// <summary>
		/// Reads an XF index; the upper four bits are flags in some records.
		/// </summary>
		internal ushort ReadIXFE()
		{
			return (ushort)(ReadUInt16() & 0x0FFF);
		}

		internal string ReadString()
		{
			return ReadString(false);
		}

		/// <summary>
		/// Reads a BIFF8 unicode string with a 2-byte (or 1-byte when shortLength) char count.
		/// Where a CONTINUE begins inside the chars, it starts with a new flags byte.
		/// </summary>
		internal string ReadString(bool shortLength)
		{
			int cch = shortLength ? ReadByte() : ReadUInt16();
			byte flags = ReadByte();
			int runs = (flags & 0x08) != 0 ? ReadUInt16() : 0;
			int ext = (flags & 0x04) != 0 ? ReadInt32() : 0;
			bool wide = (flags & 0x01) != 0;
			StringBuilder sb = new StringBuilder(cch);
			for (int i = 0; i < cch; i++)
			{
				if (_bounds.Contains(_pos))
					wide = (ReadByte() & 0x01) != 0;
				sb.Append(wide ? (char)ReadUInt16() : (char)ReadByte());
			}
			_pos += 4 * runs + ext;
			return sb.ToString();
		}
	}
}
