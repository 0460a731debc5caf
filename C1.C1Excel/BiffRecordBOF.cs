namespace C1.C1Excel
{
	/// <summary>
	/// The BOF record that starts the globals and each sheet substream.
	/// </summary>
	internal class BiffRecordBOF
	{
		private const ushort BIFF8 = 0x0600;

		private ushort		_vers;			// BIFF version
		private StreamType	_dt;			// substream type
		private ushort		_build = 0x0DBB;
		private ushort		_year = 0x07CC;
		private uint		_history;		// file history flags
		private uint		_lowestVersion = 6;

		// reads the payload of the current BOF record (the 8-byte form reads zeros for the rest)
		internal BiffRecordBOF(BiffReader br)
		{
			_vers = br.ReadUInt16();
			_dt = (StreamType)br.ReadUInt16();
			_build = br.ReadUInt16();
			_year = br.ReadUInt16();
			_history = br.ReadUInt32();
			_lowestVersion = br.ReadUInt32();
		}

		internal BiffRecordBOF(StreamType dt)
		{
			_vers = BIFF8;
			_dt = dt;
		}

		internal StreamType StreamType
		{
			get { return _dt; }
		}

		internal bool IsExcel97
		{
			get { return _vers == BIFF8; }
		}

		internal void Save(BiffWriter bw)
		{
			bw.Open(BiffCode.BOF);
			bw.Write(_vers);
			bw.Write((ushort)_dt);
			bw.Write(_build);
			bw.Write(_year);
			bw.Write(_history);
			bw.Write(_lowestVersion);
			bw.Close();
		}
	}
}
