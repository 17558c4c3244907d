// Stands in for SQL Server: one TDS client connection served by one MariaDB connection.
// PRELOGIN (no TLS), LOGIN7, SQL batches, RPC of sp_executesql, attention and the
// reset-connection bit. Transactions come as T-SQL text in batches (see SqlTranslator).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MySqlConnector;

namespace SqlServerStub
{
	public sealed class TdsSession
	{
		public const string ClassName = "TdsSession";
		// [brackets] need MSSQL mode; T-SQL strings keep their backslashes.
		const string SessionInit = "SET sql_mode='MSSQL,NO_BACKSLASH_ESCAPES,STRICT_TRANS_TABLES,ERROR_FOR_DIVISION_BY_ZERO,NO_ENGINE_SUBSTITUTION'";
		static readonly bool s_Trace = Environment.GetEnvironmentVariable("SQLSERVER_STUB_TRACE") == "1";
		static readonly byte[] s_None = new byte[0];
		static int s_LastId;

		private readonly TcpClient m_Client;
		private readonly NetworkStream m_Net;
		private readonly TdsWriter m_Out;
		private readonly string m_Socket;
		private readonly int m_Id = Interlocked.Increment(ref s_LastId);
		private string m_Database = "SystemBase";
		private MySqlConnection m_Db;
		private Dictionary<string, int> m_Procs;

		public TdsSession(TcpClient poClient, string psSocket)
		{
			m_Client = poClient;
			m_Net = poClient.GetStream();
			m_Out = new TdsWriter(m_Net);
			m_Socket = psSocket;
		}

		#region Message loop
		public void Run()
		{
			try
			{
				byte lnType, lnStatus;
				byte[] laData;
				while ((laData = ReadMessage(out lnType, out lnStatus)) != null)
				{
					// Both the reset-connection bit and the reset-but-keep-transaction bit open a
					// fresh MariaDB session here, so an open transaction is lost either way. SQL
					// Server keeps the transaction when the second bit is set.
					if ((lnStatus & 0x18) != 0 && m_Db != null)
						Reset();
					switch (lnType)
					{
						case 0x12: PreLogin(); break;
						case 0x10: if (!Login(laData)) return; break;
						case 0x01:
							TdsReader loBatch = new TdsReader(laData);
							loBatch.SkipAllHeaders();
							Execute(Encoding.Unicode.GetString(laData, loBatch.Pos, laData.Length - loBatch.Pos), null, false);
							break;
						case 0x03: Rpc(laData); break;
						case 0x06:
							m_Out.Done(TdsWriter.DONE, TdsWriter.DoneAttn, 0, 0);
							m_Out.Flush(true);
							break;
						default:
							m_Out.Error(50000, "The SQL Server stand-in does not take TDS messages of type 0x" + lnType.ToString("X2") + ".");
							m_Out.Done(TdsWriter.DONE, TdsWriter.DoneError, 0, 0);
							m_Out.Flush(true);
							break;
					}
				}
			}
			catch (Exception err)
			{
				if (!IsNetwork(err))
					Console.WriteLine("[" + m_Id + "] " + ClassName + ".Run:" + err);
			}
			finally
			{
				if (m_Db != null)
					m_Db.Dispose();
				m_Client.Close();
			}
		}

		/// <summary>The client went away: the session ends without an answer.</summary>
		private static bool IsNetwork(Exception poErr)
		{
			return poErr is IOException || poErr is SocketException || poErr is ObjectDisposedException;
		}

		/// <summary>The payload of the next message (its packets joined); null when the client left.</summary>
		private byte[] ReadMessage(out byte pnType, out byte pnStatus)
		{
			MemoryStream loData = new MemoryStream();
			byte[] laHead = new byte[8];
			pnType = 0;
			pnStatus = 0;
			for (bool lbFirst = true; ; lbFirst = false)
			{
				if (m_Net.ReadAtLeast(laHead, 8, false) < 8)
					return null;
				if (lbFirst)
				{
					pnType = laHead[0];
					pnStatus = laHead[1];
				}
				byte[] laBody = new byte[(laHead[2] << 8 | laHead[3]) - 8];
				if (m_Net.ReadAtLeast(laBody, laBody.Length, false) < laBody.Length)
					return null;
				loData.Write(laBody, 0, laBody.Length);
				if ((laHead[1] & 0x01) != 0)
					return loData.ToArray();
			}
		}
		#endregion

		#region Login
		private void PreLogin()
		{
			// VERSION, ENCRYPTION = not supported (no TLS), INSTOPT, THREADID, MARS off
			byte[][] laOptions = { new byte[] { 11, 0, 0x08, 0x34, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
			int lnOffset = laOptions.Length * 5 + 1;
			for (int i = 0; i < laOptions.Length; i++)
			{
				m_Out.Byte(i);
				m_Out.Byte(lnOffset >> 8); m_Out.Byte(lnOffset);
				m_Out.Byte(0); m_Out.Byte(laOptions[i].Length);
				lnOffset += laOptions[i].Length;
			}
			m_Out.Byte(0xFF);
			foreach (byte[] laOption in laOptions)
				m_Out.Bytes(laOption);
			m_Out.Flush(true);
		}

		/// <summary>Any user and password are taken; false when MariaDB can't be reached.</summary>
		private bool Login(byte[] paData)
		{
			TdsReader loLogin = new TdsReader(paData);
			int lnPacketSize = Math.Clamp(BitConverter.ToInt32(paData, 8), 512, 32767);
			string lsDatabase = loLogin.At(68);
			if (lsDatabase.Length > 0)
				m_Database = lsDatabase;
			try
			{
				OpenDb();
			}
			catch (Exception err)
			{
				m_Out.Error(4060, "Cannot open database \"" + m_Database + "\" requested by the login: " + err.Message, 14);
				m_Out.Done(TdsWriter.DONE, TdsWriter.DoneError, 0, 0);
				m_Out.Flush(true);
				return false;
			}
			m_Out.EnvText(1, m_Database, "master");
			m_Out.EnvBytes(7, TdsWriter.Collation, s_None);
			m_Out.LoginAck();
			if ((paData[27] & 0x10) != 0)
			{
				m_Out.Byte(0xAE);	// FEATUREEXTACK: no feature taken
				m_Out.Byte(0xFF);
			}
			m_Out.EnvText(4, lnPacketSize.ToString(CultureInfo.InvariantCulture), "4096");
			m_Out.Done(TdsWriter.DONE, TdsWriter.DoneFinal, 0, 0);
			m_Out.Flush(true);
			m_Out.PacketSize = lnPacketSize;
			return true;
		}

		private void OpenDb()
		{
			MySqlConnectionStringBuilder loBuilder = new MySqlConnectionStringBuilder
			{
				Server = m_Socket,
				ConnectionProtocol = MySqlConnectionProtocol.UnixSocket,
				UserID = "root",
				Database = m_Database,
				Pooling = false,
				AllowUserVariables = true,
				GuidFormat = MySqlGuidFormat.None,
				ConvertZeroDateTime = true,
				NoBackslashEscapes = true,
				DefaultCommandTimeout = 0
			};
			m_Db = new MySqlConnection(loBuilder.ConnectionString);
			m_Db.Open();
			Run(SessionInit);
		}

		/// <summary>sp_reset_connection: a fresh MariaDB session (any open transaction rolls back).</summary>
		private void Reset()
		{
			m_Db.Dispose();
			OpenDb();
			m_Out.EnvBytes(18, s_None, s_None);
		}
		#endregion

		#region Requests
		private void Rpc(byte[] paData)
		{
			TdsReader loRpc = new TdsReader(paData);
			List<MySqlParameter> laParams = new List<MySqlParameter>();
			string lsProc = null;
			int lnProcId = 0;
			try
			{
				loRpc.SkipAllHeaders();
				int lnNameLen = loRpc.UShort();
				if (lnNameLen == 0xFFFF)
					lnProcId = loRpc.UShort();
				else
					lsProc = loRpc.Unicode(lnNameLen);
				loRpc.UShort();	// option flags
				while (loRpc.More)
				{
					string lsName = loRpc.BVarChar();
					loRpc.Byte();	// status flags (output parameters get no value back)
					object loValue = loRpc.Param();
					laParams.Add(new MySqlParameter(lsName.Length > 0 ? lsName : "@p" + laParams.Count, loValue ?? DBNull.Value));
				}
				// SQL Server runs any procedure by RPC, by name or by id. Here only sp_executesql,
				// given by its name or its id 10, is run; any other call answers with an error.
				if (lnProcId != 10 && !"sp_executesql".Equals(lsProc, StringComparison.OrdinalIgnoreCase))
					throw new NotSupportedException("The SQL Server stand-in runs only sp_executesql by RPC, not " + (lsProc ?? "procedure id " + lnProcId) + ".");
				string lsSql = Convert.ToString(laParams[0].Value);
				laParams.RemoveRange(0, Math.Min(2, laParams.Count));	// the statement and its declarations
				Execute(lsSql, laParams, true);
			}
			catch (Exception err) when (!IsNetwork(err))
			{
				Fail(err, TdsWriter.DONEPROC);
			}
		}

		/// <summary>Runs a batch on MariaDB and sends back every result set and the rows changed.</summary>
		private void Execute(string psSql, List<MySqlParameter> paParams, bool pbRpc)
		{
			byte lnInner = pbRpc ? TdsWriter.DONEINPROC : TdsWriter.DONE;
			byte lnLast = pbRpc ? TdsWriter.DONEPROC : TdsWriter.DONE;
			try
			{
				string lsSql = SqlTranslator.Translate(psSql, ParamCount);
				if (s_Trace)
					Console.WriteLine("[" + m_Id + "] " + lsSql);
				int lnAffected;
				using (MySqlCommand loCmd = new MySqlCommand(lsSql, m_Db))
				{
					if (paParams != null)
						loCmd.Parameters.AddRange(paParams.ToArray());
					using (MySqlDataReader loReader = loCmd.ExecuteReader())
					{
						do
						{
							if (loReader.FieldCount == 0)
								continue;
							Column[] laCols = Describe(loReader);
							m_Out.ColMetadata(laCols);
							long lnRows = 0;
							object[] laRow = new object[laCols.Length];
							while (loReader.Read())
							{
								// the whole row is read first, so a failing value leaves no half row behind
								for (int i = 0; i < laCols.Length; i++)
									laRow[i] = loReader.IsDBNull(i) ? null : ReadValue(loReader, i, laCols[i].Kind);
								m_Out.Byte(0xD1);
								for (int i = 0; i < laCols.Length; i++)
									m_Out.Value(laCols[i], laRow[i]);
								lnRows++;
								m_Out.Flush(false);
							}
							m_Out.Done(lnInner, TdsWriter.DoneMore | TdsWriter.DoneCount, TdsWriter.CmdSelect, lnRows);
						}
						while (loReader.NextResult());
						lnAffected = loReader.RecordsAffected;
					}
				}
				if (pbRpc)
				{
					m_Out.Byte(0x79);	// RETURNSTATUS 0
					m_Out.Int(0);
				}
				m_Out.Done(lnLast, lnAffected >= 0 ? TdsWriter.DoneCount : TdsWriter.DoneFinal, TdsWriter.CmdDml, Math.Max(lnAffected, 0));
				m_Out.Flush(true);
			}
			catch (Exception err) when (!IsNetwork(err))
			{
				Fail(err, lnLast);
			}
		}

		/// <summary>ERROR with MariaDB's message and number, then a DONE with the error bit.</summary>
		private void Fail(Exception poErr, byte pnDone)
		{
			MySqlException loMyErr = poErr as MySqlException;
			// The number sent is MariaDB's own error number, or 50000 when it has none, not the
			// number SQL Server would give for the same failure. Callers that test for SQL Server
			// error numbers therefore see other values.
			int lnNumber = loMyErr != null && loMyErr.Number > 0 ? loMyErr.Number : 50000;
			if (s_Trace)
				Console.WriteLine("[" + m_Id + "] error " + lnNumber + ": " + poErr.Message);
			m_Out.Error(lnNumber, poErr.Message);
			m_Out.Done(pnDone, TdsWriter.DoneError, 0, 0);
			m_Out.Flush(true);
			if (m_Db.State != System.Data.ConnectionState.Open)
			{
				m_Db.Dispose();
				OpenDb();
			}
		}
		#endregion

		#region MariaDB
		private void Run(string psSql)
		{
			using (MySqlCommand loCmd = new MySqlCommand(psSql, m_Db))
				loCmd.ExecuteNonQuery();
		}

		/// <summary>Parameter count of a procedure in the database, -1 when there is none.</summary>
		private int ParamCount(string psName)
		{
			if (m_Procs == null)
			{
				Dictionary<string, int> loProcs = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
				string lsSql = "select r.ROUTINE_NAME, count(p.PARAMETER_NAME) from information_schema.ROUTINES r"
					+ " left join information_schema.PARAMETERS p on p.SPECIFIC_SCHEMA = r.ROUTINE_SCHEMA and p.SPECIFIC_NAME = r.ROUTINE_NAME"
					+ " and p.ROUTINE_TYPE = 'PROCEDURE' where r.ROUTINE_SCHEMA = database() and r.ROUTINE_TYPE = 'PROCEDURE' group by r.ROUTINE_NAME";
				using (MySqlCommand loCmd = new MySqlCommand(lsSql, m_Db))
				using (MySqlDataReader loReader = loCmd.ExecuteReader())
					while (loReader.Read())
						loProcs[loReader.GetString(0)] = loReader.GetInt32(1);
				m_Procs = loProcs;
			}
			int lnCount;
			return m_Procs.TryGetValue(psName, out lnCount) ? lnCount : -1;
		}

		private static Column[] Describe(MySqlDataReader poReader)
		{
			var laSchema = poReader.GetColumnSchema();
			Column[] laCols = new Column[poReader.FieldCount];
			for (int i = 0; i < laCols.Length; i++)
			{
				Type loType = poReader.GetFieldType(i);
				Column loCol = new Column { Name = poReader.GetName(i), Kind = ColKind.NVarChar };
				if (loType == typeof(bool) || poReader.GetDataTypeName(i) == "BIT") loCol.Kind = ColKind.Bit;
				else if (loType == typeof(byte)) loCol.Kind = ColKind.Int1;
				else if (loType == typeof(sbyte) || loType == typeof(short)) loCol.Kind = ColKind.Int2;
				else if (loType == typeof(ushort) || loType == typeof(int)) loCol.Kind = ColKind.Int4;
				else if (loType == typeof(uint) || loType == typeof(long) || loType == typeof(ulong)) loCol.Kind = ColKind.Int8;
				else if (loType == typeof(float)) loCol.Kind = ColKind.Flt4;
				else if (loType == typeof(double)) loCol.Kind = ColKind.Flt8;
				else if (loType == typeof(DateTime)) loCol.Kind = ColKind.DateTime;
				else if (loType == typeof(TimeSpan)) loCol.Kind = ColKind.Time;
				else if (loType == typeof(byte[])) loCol.Kind = ColKind.VarBinary;
				else if (loType == typeof(decimal))
				{
					loCol.Kind = ColKind.Decimal;
					loCol.Precision = (byte)Math.Clamp(laSchema[i].NumericPrecision ?? 38, 1, 38);
					loCol.Scale = (byte)Math.Clamp(laSchema[i].NumericScale ?? 0, 0, Math.Min(28, (int)loCol.Precision));
				}
				laCols[i] = loCol;
			}
			return laCols;
		}

		/// <summary>A value in the .NET type TdsWriter.Value writes for the column kind.</summary>
		private static object ReadValue(MySqlDataReader poReader, int pnIndex, ColKind pnKind)
		{
			switch (pnKind)
			{
				case ColKind.Int1: case ColKind.Int2: case ColKind.Int4: case ColKind.Int8:
					return Convert.ToInt64(poReader.GetValue(pnIndex));
				case ColKind.Bit: return Convert.ToBoolean(poReader.GetValue(pnIndex));
				case ColKind.Flt4: return poReader.GetFloat(pnIndex);
				case ColKind.Flt8: return poReader.GetDouble(pnIndex);
				case ColKind.Decimal: return poReader.GetDecimal(pnIndex);
				case ColKind.DateTime: return poReader.GetDateTime(pnIndex);
				case ColKind.Time: return poReader.GetTimeSpan(pnIndex);
				case ColKind.VarBinary: return (byte[])poReader.GetValue(pnIndex);
				// Every column type not matched in Describe comes back as NVarChar text, where SQL
				// Server would send the column's own type.
				default: return Convert.ToString(poReader.GetValue(pnIndex), CultureInfo.InvariantCulture);
			}
		}
		#endregion
	}
}
