/*
 * Loads and saves one hyperlink record for a cell range. On load, an options bit mask decides
 * which optional parts follow: description, target frame, a UNC path or a file or URL moniker, and
 * a text mark. On save, the options are derived from the link text. The text after the last '#' is
 * stored as the text mark, and the rest is stored as a UNC path, URL or relative file path. Load
 * appends the mark back after '#', so a saved link reads back to the same string.
 */
using System;
using System.IO;
using System.Text;

namespace C1.C1Excel
{
	//------------------------------------------------------------------------
	internal class XLHyperlink
	{
		/// <summary>
		/// The range is inclusive at both ends. A single cell has first equal to last.
		/// </summary>
		internal int	_rowFirst;
		internal int	_colFirst;
		internal int	_rowLast;
		internal int	_colLast;
		internal string	_link;
		//--------------------------------------------------------------------
		internal XLHyperlink(int row, int col, string link)
		{
			_rowFirst = _rowLast = row;
			_colFirst = _colLast = col;
			_link = link;
		}
		//--------------------------------------------------------------------
		internal XLHyperlink(BiffReader br)
		{
			Load(br);
		}
		//--------------------------------------------------------------------
		[Flags]enum Options
		{
			Link		= 0x0001,
			Absolute	= 0x0002, // the moniker (link) is stored in absolute form
			Description	= 0x0014, // a description is stored
			TextMark	= 0x0008, // the text mark ("#" or ">") is stored
			TargetFrame	= 0x0080, // the target frame is stored
			UncPath		= 0x0100	// urlMoniker was a UNC path
		}
		// documented at: http://support.microsoft.com/kb/q146/6/68.asp
		private static byte[]	_guidLinkRecord = new byte[]
			{ 0xD0, 0xC9, 0xEA, 0x79, 0xF9, 0xBA, 0xCE, 0x11, 
			  0x8C, 0x82, 0x00, 0xAA, 0x00, 0x4B, 0xA9, 0x0B };
		private static byte[]	_guidLinkUrl = new byte[]
			{ 0xE0, 0xC9, 0xEA, 0x79, 0xF9, 0xBA, 0xCE, 0x11, 
			  0x8C, 0x82, 0x00, 0xAA, 0x00, 0x4B, 0xA9, 0x0B };

		private static byte[]	_guidLinkFile = new byte[]
			{ 0x03, 0x03, 0x00, 0x00, 0x00, 0x00, 
			  0x00, 0x00, 0xc0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46 };

		//--------------------------------------------------------------------
		internal void Load(BiffReader br)
		{
			// initialize
			_link = string.Empty;

			// row/col
			_rowFirst = br.ReadUInt16();
			// The stored order is first row, last row, first column, last column, and Save writes
			// the same order.
			_rowLast  = br.ReadUInt16();
			_colFirst = br.ReadUInt16();
			_colLast  = br.ReadUInt16();

			// check if supported
			byte[] guid = br.ReadBytes(_guidLinkRecord.Length);
			int streamVersion = br.ReadInt32();

			// get options
			Options options = (Options)br.ReadInt32();

			// get description
			string description = string.Empty;
			// The mask covers two bits, so both must be set for this part to be read.
			if ((options & Options.Description) == Options.Description)
			{
				// The count is in characters and includes the terminating zero, which ReadText
				// drops.
				int n = br.ReadInt32();
				description = ReadText(br, n, true);
			}

			// get target frame
			string targetFrame = string.Empty;
			if ((options & Options.TargetFrame) == Options.TargetFrame)
			{
				int n = br.ReadInt32();
				targetFrame = ReadText(br, n, true);
			}

			// yuk! this format is messy...
			if ((options & Options.UncPath) == Options.UncPath)
			{
				// A UNC path takes precedence over the moniker branch, so no moniker identifier is
				// read here.
				int n = br.ReadInt32();
				_link = ReadText(br, n, true);
			}
			else if ((options & Options.Link) == Options.Link)
			{
				// These 16 bytes choose the moniker kind. An identifier matching neither known
				// value leaves the link empty.
				guid = br.ReadBytes(16);
				if (IsEqualGuid(guid, _guidLinkFile))
				{
					// The up-level count becomes the leading "..\" steps added below.
					short up = br.ReadInt16();
					int ansiLength = br.ReadInt32();
					byte[] buf = ReadBytes(br, ansiLength);
					// These 24 bytes are skipped. Save writes 4 fixed bytes and 20 zeros in their
					// place.
					byte[] unk = br.ReadBytes(24);
					// A positive value means a Unicode copy of the path follows. Otherwise the
					// ANSI bytes read above are used.
					int cch = br.ReadInt32();
					if (cch > 0)
					{
						int pathBytes = br.ReadInt32();
						int keyValue = br.ReadInt16();
						// The path length is in bytes, so it is halved to get characters, and no
						// terminator is expected.
						_link = ReadText(br, pathBytes/2, false);
					}
					else 
					{
						// Only the text before the first null is kept.
						_link = Encoding.Default.GetString(buf).Split('\0')[0];
					}
					// the up-level count stands for leading "..\" steps
					for (int i = 0; i < up; i++)
						_link = @"..\" + _link;
				}
				else if (IsEqualGuid(guid, _guidLinkUrl))
				{
					int n = br.ReadInt32();
					// The count here is in bytes, including the terminator, and the split removes
					// the trailing null.
					_link = ReadText(br, n/2, false).Split('\0')[0];
				}
			}

			// get test mark
			if ((options & Options.TextMark) == Options.TextMark)
			{
				int n = br.ReadInt32();
				// The mark goes after the last '#', which is the same '#' that Save splits on.
				_link = _link + "#" + ReadText(br, n, true);
			}
		}
		private bool IsEqualGuid(byte[] g1, byte[] g2)
		{
			// Arrays that are not 16 bytes long never match.
			if (g1.Length != 16 || g2.Length != 16) return false;
			for (int i = 0; i < 16; i++)
				if (g1[i] != g2[i]) return false;
			return true;
		}
		private string ReadText(BiffReader br, int count, bool zeroTerminated)
		{
			// grow with the data actually read rather than the stored count
			StringBuilder sb = new StringBuilder();
			// Reads count UTF-16 units. A zero or negative count gives an empty string.
			for (int i = 0; i < count; i++)
				sb.Append((char)br.ReadUInt16());
			if (zeroTerminated && sb.Length > 0)
				sb.Length--;
			return sb.ToString();
		}
		private byte[] ReadBytes(BiffReader br, int count)
		{
			MemoryStream ms = new MemoryStream();
			for (int i = 0; i < count; i++)
				ms.WriteByte(br.ReadByte());
			return ms.ToArray();
		}
		//--------------------------------------------------------------------
		internal void Save(BiffWriter bw)
		{
			bw.Write((ushort)_rowFirst);
			bw.Write((ushort)_rowLast);
			bw.Write((ushort)_colFirst);
			bw.Write((ushort)_colLast);
			bw.Write(_guidLinkRecord);
			// The stream version is always written as 2.
			bw.Write(2);

			// The options are derived only from the link text. Description and target frame are
			// never set here, so those two blocks are skipped.
			Options options = GetOptions(_link);
			bw.Write((int)options);

			// go brute force...
			if ((options & Options.Description) == Options.Description)
			{
				bw.Write(_link.Length + 1);
				WriteText(bw, _link, true);
			}

			if ((options & Options.TargetFrame) == Options.TargetFrame)
			{
				bw.Write(_link.Length + 1);
				WriteText(bw, _link, true);
			}

			// break up link into name and textmark
			string link = _link != null ? _link : string.Empty;
			string mark = string.Empty;
			// For example, "book.xls#Sheet1!A1" becomes link "book.xls" and mark "Sheet1!A1".
			int hashIndex = link.LastIndexOf('#');
			if (hashIndex > -1)
			{
				mark = link.Substring(hashIndex + 1);
				link = link.Substring(0, hashIndex);
			}

			// handle UNC paths
			if ((options & Options.UncPath) == Options.UncPath)
			{
				bw.Write(link.Length + 1);
				WriteText(bw, link, true);
			}
			else if ((options & Options.Link) == Options.Link)
			{
				if (IsUrl(link))
				{
					bw.Write(_guidLinkUrl);
					bw.Write(2*(link.Length+1));
					WriteText(bw, link, true);
				}
				else if (link.Length > 0)
				{
					bw.Write(_guidLinkFile);
					link = link.Replace('/', '\\');

					int up = 0;
					string path = link;
					// For example, "..\..\a.xls" gives up=2 and path "a.xls".
					while (path.StartsWith( @"..\" ))
					{
						path = path.Substring(3);
						up++;
					}

					bw.Write((short)up);
					byte[] buf = Encoding.Default.GetBytes(path);
					// The length counts the null written after the bytes.
					bw.Write(buf.Length + 1);
					bw.Write(buf);
					bw.Write((byte)0);
					bw.Write(new byte[]{ 0xFF, 0xFF, 0xAD, 0xDE });
					for (int i = 0; i < 20; i++) bw.Write((byte)0);
					// This is the size of the block that follows: a 4-byte byte count, a 2-byte
					// value and the UTF-16 path, so 4+2+2*length. Load reads the same three
					// fields.
					bw.Write(6 + 2 * path.Length);
					bw.Write(2 * path.Length);
					bw.Write((short)3);
					WriteText(bw, path, false);
				}
			}

			// save marker (if applicable)
			if (mark.Length > 0)
			{
				// The count is in characters and includes the terminator, matching how Load reads
				// the mark.
				bw.Write(mark.Length + 1);
				WriteText(bw, mark, true);
			}
		}
		//--------------------------------------------------------------------
		private void WriteText(BiffWriter bw, string text, bool zeroTerminated)
		{
			// Each char is written as one UTF-16 unit, so surrogate pairs pass through unchanged.
			char[] chars = text.ToCharArray();
			for (int i = 0; i < chars.Length; i++)
				bw.Write((ushort)chars[i]);
			if (zeroTerminated)
				bw.Write((ushort)0);
		}
		//--------------------------------------------------------------------
		private bool IsUrl(string link)
		{
			if (link == null || link.Length == 0) return false;
			string s = link.ToLower();
			if (s.StartsWith("http:")		||
				s.StartsWith("https:")		||
				s.StartsWith("mailto:")		||
				s.StartsWith("ftp:")		||
				s.StartsWith("file:"))
				return true;
			if (
				s.EndsWith("/")				||
				s.EndsWith(".htm")			||
				s.EndsWith(".html")			||
				s.EndsWith(".asp")			||
				s.EndsWith(".aspx"))
				return true;
			return false;
		}
		//--------------------------------------------------------------------
		private Options GetOptions(string link)
		{
			// avoid breakage on null text
			if (link == null) link = string.Empty;

			// set the options
			Options options = 0;
			// A link that starts with '#' is only a place inside the workbook. It gets no moniker
			// and only the mark is saved.
			if (!link.StartsWith("#")) options |= Options.Link;
			// A leading double backslash selects the UNC branch in both Load and Save.
			if (link.StartsWith( @"\\" )) options |= Options.Absolute | Options.UncPath;
			if (link != null && link.IndexOf( "#" ) > -1) options |= Options.TextMark;
			if (IsUrl(link)) options |= Options.Absolute;
			// Drive paths such as "C:\data.xls" are marked absolute.
			if (
				link.Length >= 3				&&
				link[1] == ':'					&&
				link[2] == '\\'
				) options |= Options.Absolute;
			return options;
		}
	}
}
