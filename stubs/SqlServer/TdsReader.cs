// Stands in for SQL Server: reads the client side of TDS 7.4 (MS-TDS): LOGIN7 fields, RPC
// parameters with their TYPE_INFO, and turns parameter values into .NET values for MariaDB.
using System;
using System.Text;

namespace SqlServerStub
{
	public sealed class TdsReader
	{
		static readonly DateTime s_Base1900 = new DateTime(1900, 1, 1);

		private readonly byte[] m_Data;
		public int Pos;

		public TdsReader(byte[] paData, int pnPos = 0)
		{
			m_Data = paData;
			Pos = pnPos;
		}

		public bool More { get { return Pos < m_Data.Length; } }

		#region Primitives
		public byte Byte() { return m_Data[Pos++]; }
		public int UShort() { int lnValue = m_Data[Pos] | m_Data[Pos + 1] << 8; Pos += 2; return lnValue; }
		public int Int() { int lnValue = BitConverter.ToInt32(m_Data, Pos); Pos += 4; return lnValue; }
		public long Long() { long lnValue = BitConverter.ToInt64(m_Data, Pos); Pos += 8; return lnValue; }
		public byte[] Bytes(int pnLen) { byte[] laValue = new byte[pnLen]; Array.Copy(m_Data, Pos, laValue, 0, pnLen); Pos += pnLen; return laValue; }
		public string Unicode(int pnChars) { string lsValue = Encoding.Unicode.GetString(m_Data, Pos, pnChars * 2); Pos += pnChars * 2; return lsValue; }
		public string BVarChar() { return Unicode(Byte()); }
		/// <summary>Text at an offset/length pair of LOGIN7 (offset in bytes, length in characters).</summary>
		public string At(int pnField) { return Encoding.Unicode.GetString(m_Data, m_Data[pnField] | m_Data[pnField + 1] << 8, (m_Data[pnField + 2] | m_Data[pnField + 3] << 8) * 2); }

		/// <summary>ALL_HEADERS of a batch, RPC or transaction request: its total length comes first.</summary>
		public void SkipAllHeaders()
		{
			Pos += BitConverter.ToInt32(m_Data, Pos);
		}
		#endregion

		#region Parameter values
		/// <summary>
		/// TYPE_INFO and value of one RPC parameter, of the types the library binds: Int (INTN),
		/// SmallDateTime and DateTime (DATETIMN), VarChar, NVarChar and Image; NULL comes back as null.
		/// </summary>
		public object Param()
		{
			byte lnType = Byte();
			switch (lnType)
			{
				case 0x26: case 0x6F:
					Byte();
					int lnLen = Byte();
					return lnLen == 0 ? null : Fixed(lnType, lnLen);
				case 0xA7:
					int lnCharMax = UShort();
					Pos += 5;	// the collation the stand-in announces: code page 1252
					byte[] laText = CharBin(lnCharMax);
					return laText == null ? null : Encoding.GetEncoding(1252).GetString(laText);
				case 0xE7:
					int lnUniMax = UShort();
					Pos += 5;
					byte[] laUni = CharBin(lnUniMax);
					return laUni == null ? null : Encoding.Unicode.GetString(laUni);
				case 0x22:
					Int();
					int lnLongLen = Int();
					return lnLongLen < 0 ? null : Bytes(lnLongLen);
				default:
					throw new NotSupportedException("The SQL Server stand-in does not take parameters of TDS type 0x" + lnType.ToString("X2") + ".");
			}
		}

		/// <summary>A value of INTN or DATETIMN.</summary>
		private object Fixed(int pnType, int pnLen)
		{
			int lnStart = Pos;
			Pos += pnLen;
			if (pnType == 0x26)
				return pnLen == 4 ? BitConverter.ToInt32(m_Data, lnStart) : (object)BitConverter.ToInt64(m_Data, lnStart);
			if (pnLen == 4)
				return s_Base1900.AddDays(BitConverter.ToUInt16(m_Data, lnStart)).AddMinutes(BitConverter.ToUInt16(m_Data, lnStart + 2));
			return s_Base1900.AddDays(BitConverter.ToInt32(m_Data, lnStart))
				.AddTicks((long)Math.Round(BitConverter.ToUInt32(m_Data, lnStart + 4) * (double)TimeSpan.TicksPerSecond / 300));
		}

		/// <summary>
		/// Bytes of a (n)varchar value: USHORT length (0xFFFF = NULL) or, for the max types, PLP chunks.
		/// </summary>
		private byte[] CharBin(int pnMaxLen)
		{
			if (pnMaxLen != 0xFFFF)
			{
				int lnLen = UShort();
				return lnLen == 0xFFFF ? null : Bytes(lnLen);
			}
			if (Long() == -1) return null;
			System.IO.MemoryStream loBuf = new System.IO.MemoryStream();
			for (int lnChunk = Int(); lnChunk != 0; lnChunk = Int())
			{
				loBuf.Write(m_Data, Pos, lnChunk);
				Pos += lnChunk;
			}
			return loBuf.ToArray();
		}
		#endregion
	}
}
