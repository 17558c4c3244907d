// Stands in for SQL Server: writes the server side of the TDS 7.4 token stream (MS-TDS) that
// System.Data.SqlClient reads, split into packets of the negotiated size.
using System;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerStub
{
	/// <summary>How a result column travels: the TDS type it is declared as.</summary>
	public enum ColKind { Int1, Int2, Int4, Int8, Bit, Flt4, Flt8, DateTime, Decimal, Time, NVarChar, VarBinary }

	public sealed class Column
	{
		public string Name;
		public ColKind Kind;
		public byte Precision;
		public byte Scale;
	}

	public sealed class TdsWriter
	{
		public const byte DONE = 0xFD, DONEPROC = 0xFE, DONEINPROC = 0xFF;
		public const ushort DoneFinal = 0, DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
		public const ushort CmdSelect = 0xC1, CmdDml = 0xC5;
		// Latin1_General_CI_AS under sort id 52 (SQL_Latin1_General_CP1_CI_AS): code page 1252.
		public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
		static readonly DateTime s_Base1900 = new DateTime(1900, 1, 1);
		static readonly DateTime s_MinDateTime = new DateTime(1753, 1, 1);

		private readonly Stream m_Net;
		private MemoryStream m_Buf = new MemoryStream();
		private byte m_PacketId;
		public int PacketSize = 4096;

		public TdsWriter(Stream poNet)
		{
			m_Net = poNet;
		}

		#region Primitives
		public void Byte(int pnValue) { m_Buf.WriteByte((byte)pnValue); }
		public void UShort(int pnValue) { Byte(pnValue); Byte(pnValue >> 8); }
		public void Int(long pnValue) { UShort((int)pnValue); UShort((int)(pnValue >> 16)); }
		public void Long(long pnValue) { Int(pnValue); Int(pnValue >> 32); }
		public void Bytes(byte[] paValue) { m_Buf.Write(paValue, 0, paValue.Length); }
		public void Unicode(string psValue) { Bytes(Encoding.Unicode.GetBytes(psValue)); }
		public void BVarChar(string psValue) { Byte(psValue.Length); Unicode(psValue); }
		public void UsVarChar(string psValue) { UShort(psValue.Length); Unicode(psValue); }
		#endregion

		#region Packets
		/// <summary>
		/// Sends the buffered stream as packets of the given type; with pbEnd the last one carries
		/// end-of-message, otherwise only whole packets go and the rest stays buffered.
		/// </summary>
		public void Flush(bool pbEnd, byte pnType = 0x04)
		{
			if (!pbEnd && m_Buf.Length <= PacketSize - 8)
				return;
			byte[] laBuf = m_Buf.GetBuffer();
			int lnLen = (int)m_Buf.Length, lnPos = 0, lnRoom = PacketSize - 8;
			while (pbEnd || lnLen - lnPos > lnRoom)
			{
				int lnChunk = Math.Min(lnRoom, lnLen - lnPos);
				bool lbLast = pbEnd && lnChunk == lnLen - lnPos;
				int lnSize = lnChunk + 8;
				byte[] laHead = { pnType, (byte)(lbLast ? 1 : 0), (byte)(lnSize >> 8), (byte)lnSize, 0, 0, ++m_PacketId, 0 };
				m_Net.Write(laHead, 0, 8);
				m_Net.Write(laBuf, lnPos, lnChunk);
				lnPos += lnChunk;
				if (lbLast) break;
			}
			MemoryStream loRest = new MemoryStream();
			loRest.Write(laBuf, lnPos, lnLen - lnPos);
			m_Buf = loRest;
			if (pbEnd) { m_Net.Flush(); m_PacketId = 0; }
		}
		#endregion

		#region Tokens
		public void Done(byte pnToken, int pnStatus, int pnCmd, long pnCount)
		{
			Byte(pnToken); UShort(pnStatus); UShort(pnCmd); Long(pnCount);
		}

		public void Error(int pnNumber, string psMessage, byte pnClass = 16)
		{
			if (psMessage.Length > 4000) psMessage = psMessage.Substring(0, 4000);
			// The server name is fixed and the state and line number are always 1, whereas SQL
			// Server reports its own instance name and the real state and line of the failing
			// batch.
			string lsServer = "SqlServerStub";
			Byte(0xAA);
			UShort(4 + 1 + 1 + 2 + psMessage.Length * 2 + 1 + lsServer.Length * 2 + 1 + 4);
			Int(pnNumber); Byte(1); Byte(pnClass);
			UsVarChar(psMessage); BVarChar(lsServer); BVarChar(""); Int(1);
		}

		/// <summary>ENVCHANGE whose values are B_VARCHAR text (database, packet size).</summary>
		public void EnvText(int pnType, string psNew, string psOld)
		{
			Byte(0xE3); UShort(3 + (psNew.Length + psOld.Length) * 2); Byte(pnType);
			BVarChar(psNew); BVarChar(psOld);
		}

		/// <summary>ENVCHANGE whose values are B_VARBYTE (collation, reset ack).</summary>
		public void EnvBytes(int pnType, byte[] paNew, byte[] paOld)
		{
			Byte(0xE3); UShort(3 + paNew.Length + paOld.Length); Byte(pnType);
			Byte(paNew.Length); Bytes(paNew); Byte(paOld.Length); Bytes(paOld);
		}

		public void LoginAck()
		{
			string lsProg = "Microsoft SQL Server";
			Byte(0xAD); UShort(1 + 4 + 1 + lsProg.Length * 2 + 4);
			// The TDS version here and the program version written below are fixed, whereas SQL
			// Server sends the version agreed at login and its own build.
			Byte(1); Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
			BVarChar(lsProg); Bytes(new byte[] { 11, 0, 0x08, 0x34 });
		}

		public void ColMetadata(Column[] paCols)
		{
			Byte(0x81); UShort(paCols.Length);
			foreach (Column loCol in paCols)
			{
				// Every column carries the nullable flag whatever its data, whereas SQL Server
				// sets it from the column's definition.
				Int(0); UShort(0x0001);	// user type; flags: nullable
				switch (loCol.Kind)
				{
					case ColKind.Int1: Byte(0x26); Byte(1); break;
					case ColKind.Int2: Byte(0x26); Byte(2); break;
					case ColKind.Int4: Byte(0x26); Byte(4); break;
					case ColKind.Int8: Byte(0x26); Byte(8); break;
					case ColKind.Bit: Byte(0x68); Byte(1); break;
					case ColKind.Flt4: Byte(0x6D); Byte(4); break;
					case ColKind.Flt8: Byte(0x6D); Byte(8); break;
					case ColKind.DateTime: Byte(0x6F); Byte(8); break;
					case ColKind.Decimal: Byte(0x6A); Byte(17); Byte(loCol.Precision); Byte(loCol.Scale); break;
					case ColKind.Time: Byte(0x29); Byte(7); break;
					// Every text column goes out as nvarchar(max) with PLP values, whereas SQL
					// Server declares the column's own type and length.
					case ColKind.NVarChar: Byte(0xE7); UShort(0xFFFF); Bytes(Collation); break;
					case ColKind.VarBinary: Byte(0xA5); UShort(0xFFFF); break;
				}
				string lsName = loCol.Name.Length > 128 ? loCol.Name.Substring(0, 128) : loCol.Name;
				BVarChar(lsName);
			}
		}

		/// <summary>
		/// One value of a ROW token, as long, bool, float, double, decimal, DateTime, TimeSpan,
		/// string or byte[] after the column kind; null writes the type's NULL.
		/// </summary>
		public void Value(Column poCol, object poValue)
		{
			switch (poCol.Kind)
			{
				case ColKind.Int1: case ColKind.Int2: case ColKind.Int4: case ColKind.Int8:
					int lnLen = poCol.Kind == ColKind.Int1 ? 1 : poCol.Kind == ColKind.Int2 ? 2 : poCol.Kind == ColKind.Int4 ? 4 : 8;
					if (poValue == null) { Byte(0); break; }
					long lnValue = (long)poValue;
					Byte(lnLen);
					for (int i = 0; i < lnLen; i++) Byte((int)(lnValue >> (8 * i)));
					break;
				case ColKind.Bit:
					if (poValue == null) { Byte(0); break; }
					Byte(1); Byte((bool)poValue ? 1 : 0);
					break;
				case ColKind.Flt4:
					if (poValue == null) { Byte(0); break; }
					Byte(4); Bytes(BitConverter.GetBytes((float)poValue));
					break;
				case ColKind.Flt8:
					if (poValue == null) { Byte(0); break; }
					Byte(8); Bytes(BitConverter.GetBytes((double)poValue));
					break;
				case ColKind.DateTime:
					// datetime holds 1753-01-01 on; MariaDB's zero date and earlier dates read as NULL.
					if (poValue == null || (DateTime)poValue < s_MinDateTime) { Byte(0); break; }
					DateTime ldValue = (DateTime)poValue;
					int lnDays = (ldValue.Date - s_Base1900).Days;
					long lnTicks = (long)Math.Round(ldValue.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
					if (lnTicks >= 300L * 86400) { lnDays++; lnTicks = 0; }
					Byte(8); Int(lnDays); Int(lnTicks);
					break;
				case ColKind.Decimal:
					if (poValue == null) { Byte(0); break; }
					WriteDecimal((decimal)poValue, poCol.Scale);
					break;
				case ColKind.Time:
					if (poValue == null || ((TimeSpan)poValue).Ticks < 0 || ((TimeSpan)poValue).Days > 0) { Byte(0); break; }
					long lnTime = ((TimeSpan)poValue).Ticks;
					Byte(5);
					for (int i = 0; i < 5; i++) Byte((int)(lnTime >> (8 * i)));
					break;
				case ColKind.NVarChar:
					Plp(poValue == null ? null : Encoding.Unicode.GetBytes((string)poValue));
					break;
				case ColKind.VarBinary:
					Plp((byte[])poValue);
					break;
			}
		}

		private void WriteDecimal(decimal pnValue, int pnScale)
		{
			int[] laBits = decimal.GetBits(pnValue);
			int lnScale = (laBits[3] >> 16) & 0xFF;
			BigInteger lnMant = ((BigInteger)(uint)laBits[2] << 64) | ((BigInteger)(uint)laBits[1] << 32) | (uint)laBits[0];
			if (lnScale < pnScale)
				lnMant *= BigInteger.Pow(10, pnScale - lnScale);
			else if (lnScale > pnScale)
				lnMant = BigInteger.Divide(lnMant + BigInteger.Pow(10, lnScale - pnScale) / 2, BigInteger.Pow(10, lnScale - pnScale));
			byte[] laMant = lnMant.ToByteArray();
			Byte(17); Byte(laBits[3] < 0 ? 0 : 1);
			for (int i = 0; i < 16; i++) Byte(i < laMant.Length ? laMant[i] : 0);
		}

		/// <summary>A (n)varchar(max)/varbinary(max) value: total length, one chunk, terminator.</summary>
		private void Plp(byte[] paValue)
		{
			if (paValue == null) { Long(-1); return; }
			Long(paValue.Length);
			if (paValue.Length > 0) { Int(paValue.Length); Bytes(paValue); }
			Int(0);
		}
		#endregion
	}
}
