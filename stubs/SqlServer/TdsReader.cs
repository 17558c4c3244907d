// Stands in for SQL Server: reads the client side of TDS 7.4 (MS-TDS): LOGIN7 fields, RPC
// parameters with their TYPE_INFO, and turns parameter values into .NET values for MariaDB.
using System;
using System.Numerics;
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
		/// <summary>TYPE_INFO and value of one RPC parameter; NULL comes back as null.</summary>
		public object Param()
		{
			byte lnType = Byte();
			switch (lnType)
			{
				case 0x1F: return null;
				case 0x30: return Fixed(0x26, 1);
				case 0x32: return Fixed(0x68, 1);
				case 0x34: return Fixed(0x26, 2);
				case 0x38: return Fixed(0x26, 4);
				case 0x7F: return Fixed(0x26, 8);
				case 0x3B: return Fixed(0x6D, 4);
				case 0x3E: return Fixed(0x6D, 8);
				case 0x3A: return Fixed(0x6F, 4);
				case 0x3D: return Fixed(0x6F, 8);
				case 0x7A: return Fixed(0x6E, 4);
				case 0x3C: return Fixed(0x6E, 8);
				case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
					Byte();
					int lnLen = Byte();
					return lnLen == 0 ? null : Fixed(lnType, lnLen);
				case 0x6A: case 0x6C:
					Byte(); Byte();
					int lnScale = Byte(), lnDecLen = Byte();
					if (lnDecLen == 0) return null;
					bool lbPositive = Byte() == 1;
					BigInteger lnMant = new BigInteger(Bytes(lnDecLen - 1), true);
					decimal lnDec = (decimal)lnMant / (decimal)BigInteger.Pow(10, lnScale);
					return lbPositive ? lnDec : -lnDec;
				case 0x28:
					return Byte() == 0 ? null : (object)DateTime.MinValue.AddDays(Int3());
				case 0x29: case 0x2A:
					int lnTimeScale = Byte(), lnTimeLen = Byte();
					if (lnTimeLen == 0) return null;
					int lnTimeBytes = lnType == 0x2A ? lnTimeLen - 3 : lnTimeLen;
					long lnUnits = 0;
					for (int i = 0; i < lnTimeBytes; i++) lnUnits |= (long)Byte() << (8 * i);
					TimeSpan ltTime = TimeSpan.FromTicks(lnUnits * (long)Math.Pow(10, 7 - lnTimeScale));
					return lnType == 0x29 ? (object)ltTime : DateTime.MinValue.AddDays(Int3()).Add(ltTime);
				case 0xA7: case 0xAF:
					int lnCharMax = UShort();
					Encoding loEncoding = CollationEncoding(Bytes(5));
					byte[] laText = CharBin(lnCharMax);
					return laText == null ? null : loEncoding.GetString(laText);
				case 0xE7: case 0xEF:
					int lnUniMax = UShort();
					Pos += 5;
					byte[] laUni = CharBin(lnUniMax);
					return laUni == null ? null : Encoding.Unicode.GetString(laUni);
				case 0xA5: case 0xAD:
					return CharBin(UShort());
				case 0x23: case 0x63: case 0x22:
					Int();
					byte[] laCollation = lnType == 0x22 ? null : Bytes(5);
					int lnLongLen = Int();
					if (lnLongLen < 0) return null;
					byte[] laLong = Bytes(lnLongLen);
					if (lnType == 0x22) return laLong;
					return (lnType == 0x63 ? Encoding.Unicode : CollationEncoding(laCollation)).GetString(laLong);
				default:
					throw new NotSupportedException("The SQL Server stand-in does not take parameters of TDS type 0x" + lnType.ToString("X2") + ".");
			}
		}

		private int Int3()
		{
			int lnValue = m_Data[Pos] | m_Data[Pos + 1] << 8 | m_Data[Pos + 2] << 16;
			Pos += 3;
			return lnValue;
		}

		/// <summary>A value of a nullable fixed-length type (INTN, BITN, FLTN, MONEYN, DATETIMN, GUID).</summary>
		private object Fixed(int pnType, int pnLen)
		{
			int lnStart = Pos;
			Pos += pnLen;
			switch (pnType)
			{
				case 0x26:
					return pnLen == 1 ? m_Data[lnStart] : pnLen == 2 ? BitConverter.ToInt16(m_Data, lnStart)
						: pnLen == 4 ? BitConverter.ToInt32(m_Data, lnStart) : (object)BitConverter.ToInt64(m_Data, lnStart);
				case 0x68:
					return m_Data[lnStart] != 0;
				case 0x6D:
					return pnLen == 4 ? BitConverter.ToSingle(m_Data, lnStart) : (object)BitConverter.ToDouble(m_Data, lnStart);
				case 0x6E:
					long lnMoney = pnLen == 4 ? BitConverter.ToInt32(m_Data, lnStart)
						: (long)BitConverter.ToInt32(m_Data, lnStart) << 32 | BitConverter.ToUInt32(m_Data, lnStart + 4);
					return lnMoney / 10000m;
				case 0x6F:
					if (pnLen == 4)
						return s_Base1900.AddDays(BitConverter.ToUInt16(m_Data, lnStart)).AddMinutes(BitConverter.ToUInt16(m_Data, lnStart + 2));
					return s_Base1900.AddDays(BitConverter.ToInt32(m_Data, lnStart))
						.AddTicks((long)Math.Round(BitConverter.ToUInt32(m_Data, lnStart + 4) * (double)TimeSpan.TicksPerSecond / 300));
				default:
					return new Guid(new ReadOnlySpan<byte>(m_Data, lnStart, 16)).ToString();
			}
		}

		/// <summary>
		/// Bytes of a (var)char/(var)binary value: USHORT length (0xFFFF = NULL) or, for the max
		/// types, PLP chunks.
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

		/// <summary>The code page of a 5-byte collation: by sort id when set, else by LCID.</summary>
		private static Encoding CollationEncoding(byte[] paCollation)
		{
			int lnLcid = paCollation[0] | paCollation[1] << 8 | (paCollation[2] & 0x0F) << 16;
			int lnCodePage = 1252;
			if (paCollation[4] == 0)
			{
				switch (lnLcid & 0xFFFF)
				{
					case 0x0404: case 0x0C04: case 0x1404: lnCodePage = 950; break;
					case 0x0804: case 0x1004: lnCodePage = 936; break;
					case 0x0411: lnCodePage = 932; break;
					case 0x0412: lnCodePage = 949; break;
				}
			}
			return Encoding.GetEncoding(lnCodePage);
		}
		#endregion
	}
}
