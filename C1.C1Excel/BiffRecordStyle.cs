namespace C1.C1Excel
{
	/// <summary>
	/// The STYLE record: a built-in style (bit 15 of the XF index set) or a named user style.
	/// </summary>
	internal class BiffRecordStyle
	{
		private ushort	_ixfe;		// XF index, bit 15 set for built-in styles
		private byte	_id;		// built-in style id
		private byte	_level;		// outline level
		private string	_name;		// user style name

		internal BiffRecordStyle(BiffReader br)
		{
			_ixfe = br.ReadUInt16();
			if (IsBuiltIn)
			{
				_id = br.ReadByte();
				_level = br.ReadByte();
			}
			else
			{
				_name = br.ReadString();
			}
		}

		// ixfe: only the low word is stored
		internal BiffRecordStyle(uint ixfe, byte id, byte level)
		{
			_ixfe = (ushort)ixfe;
			_id = id;
			_level = level;
		}

		private bool IsBuiltIn
		{
			get { return (_ixfe & 0x8000) != 0; }
		}

		internal void Save(BiffWriter bw)
		{
			bw.Open(BiffCode.STYLE);
			bw.Write(_ixfe);
			if (IsBuiltIn)
			{
				bw.Write(_id);
				bw.Write(_level);
			}
			else
			{
				bw.Write(_name);
			}
			bw.Close();
		}
	}
}
