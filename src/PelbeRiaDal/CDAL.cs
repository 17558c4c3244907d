using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;

namespace PelbeRiaDal
{
	/// <summary>
	/// One open SqlConnection to the database named by the connection string "SystemBase" in the
	/// application's config file. Arguments after a name are SQL literals already (quoted text,
	/// N'...', numbers, bare words such as NEW) and are spliced into the command text, never bound.
	/// </summary>
	public class CDAL
	{
		static public readonly string ClassName = "CDAL";
		public const string ConnectionKey = "SystemBase";

		private SqlConnection m_Connection;
		private bool m_InTransaction;
		private IDataReader m_Reader;
		private CmdType m_CmdType = CmdType.Text;

		#region 建構 開啟連線
		public CDAL()
		{
			ConnectionStringSettings loSetting = ConfigurationManager.ConnectionStrings[ConnectionKey];
			if (loSetting == null)
				throw new Exception(ClassName + ".CDAL:No connection string named " + ConnectionKey + " in the config file.");
			m_Connection = new SqlConnection(loSetting.ConnectionString);
			m_Connection.Open();
		}
		#endregion

		#region 屬性
		public CmdType CmdType
		{
			get { return m_CmdType; }
			set { m_CmdType = value; }
		}

		/// <summary>
		/// The open connection; a command run on it directly runs inside a transaction BeginTrans opened.
		/// </summary>
		public SqlConnection Connection
		{
			get { return m_Connection; }
		}
		#endregion

		#region 組成命令
		private SqlCommand CreateCommand(string psText, object[] paArgs)
		{
			string lsText = psText;
			if (paArgs != null && paArgs.Length > 0)
			{
				StringBuilder loArgs = new StringBuilder();
				for (int i = 0; i < paArgs.Length; i++)
				{
					if (i > 0)
						loArgs.Append(", ");
					loArgs.Append(ToLiteral(paArgs[i]));
				}
				if (m_CmdType == CmdType.TableValuedFunction)
					lsText = "select * from " + psText + "(" + loArgs + ")";
				else
					lsText = "exec " + psText + " " + loArgs;
			}
			return new SqlCommand(lsText, m_Connection);
		}

		private static string ToLiteral(object poArg)
		{
			if (poArg == null || poArg == DBNull.Value)
				return "NULL";
			IFormattable loFormattable = poArg as IFormattable;
			if (loFormattable != null)
				return loFormattable.ToString(null, CultureInfo.InvariantCulture);
			return poArg.ToString();
		}
		#endregion

		#region Exec 執行
		/// <summary>
		/// The reader keeps the connection busy until it is closed or CloseConn is called.
		/// </summary>
		public IDataReader ExecReader(string psText, params object[] paArgs)
		{
			m_Reader = CreateCommand(psText, paArgs).ExecuteReader();
			return m_Reader;
		}

		public int ExecNonQuery(string psText, params object[] paArgs)
		{
			return CreateCommand(psText, paArgs).ExecuteNonQuery();
		}

		/// <summary>
		/// The first column of the first row; false when there is no row or it is NULL. A statement
		/// that returns no result set gives true when it changed a row.
		/// </summary>
		public bool ExecBoolean(string psText, params object[] paArgs)
		{
			using (SqlDataReader loReader = CreateCommand(psText, paArgs).ExecuteReader())
			{
				if (loReader.FieldCount == 0)
				{
					loReader.Close();
					return loReader.RecordsAffected > 0;
				}
				if (!loReader.Read() || loReader.IsDBNull(0))
					return false;
				return Convert.ToBoolean(loReader.GetValue(0), CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// The first column of the first row; 0 when there is no row or it is NULL.
		/// </summary>
		public int ExecInt(string psText, params object[] paArgs)
		{
			object loValue = CreateCommand(psText, paArgs).ExecuteScalar();
			return (loValue == null || loValue == DBNull.Value) ? 0 : Convert.ToInt32(loValue, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The first column of the first row as text; "" when there is no row or it is NULL.
		/// </summary>
		public string ExecString(string psText, params object[] paArgs)
		{
			object loValue = CreateCommand(psText, paArgs).ExecuteScalar();
			return (loValue == null || loValue == DBNull.Value) ? "" : Convert.ToString(loValue, CultureInfo.InvariantCulture);
		}

		public DataSet GetDataSet(string psText, params object[] paArgs)
		{
			DataSet loDataSet = new DataSet();
			new SqlDataAdapter(CreateCommand(psText, paArgs)).Fill(loDataSet);
			return loDataSet;
		}

		public DataTable GetDataTable(string psText, params object[] paArgs)
		{
			DataTable loTable = new DataTable();
			new SqlDataAdapter(CreateCommand(psText, paArgs)).Fill(loTable);
			return loTable;
		}
		#endregion

		#region 交易
		/// <summary>
		/// The transaction is opened on the session as T-SQL, so every command on the connection runs
		/// inside it: CDAL's own and one a caller builds on Connection.
		/// </summary>
		public void BeginTrans()
		{
			CreateCommand("BEGIN TRANSACTION", null).ExecuteNonQuery();
			m_InTransaction = true;
		}

		public void CommitTrans()
		{
			m_InTransaction = false;
			CreateCommand("COMMIT TRANSACTION", null).ExecuteNonQuery();
		}

		/// <summary>
		/// Does nothing when no transaction is open, so the caller's own error is kept.
		/// </summary>
		public void RollbackTrans()
		{
			if (!m_InTransaction)
				return;
			m_InTransaction = false;
			CreateCommand("ROLLBACK TRANSACTION", null).ExecuteNonQuery();
		}
		#endregion

		#region CloseConn 關閉連線
		/// <summary>
		/// Closes an open reader, commits a transaction still open and closes the connection;
		/// a second call does nothing.
		/// </summary>
		public void CloseConn()
		{
			if (m_Reader != null && !m_Reader.IsClosed)
				m_Reader.Close();
			m_Reader = null;
			if (m_InTransaction && m_Connection.State == ConnectionState.Open)
				CommitTrans();
			m_InTransaction = false;
			m_Connection.Close();
		}
		#endregion
	}
}
