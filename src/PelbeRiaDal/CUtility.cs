using System;
using System.Globalization;

namespace PelbeRiaDal
{
	/// <summary>
	/// Turns values into the SQL literals that CDAL splices after a procedure name.
	/// </summary>
	public class CUtility
	{
		static public readonly string ClassName = "CUtility";

		#region Quote / ToSQL / BoolToInt 值轉成 SQL 字面值
		/// <summary>
		/// Wraps the text in single quotes and doubles any quote inside it; null gives ''.
		/// </summary>
		public static string Quote(string psValue)
		{
			return "'" + (psValue == null ? "" : psValue.Replace("'", "''")) + "'";
		}

		public static string ToSQL(string psValue)
		{
			return ToSQL(psValue, "STRING");
		}

		/// <summary>
		/// Always a quoted literal, also for null or "", so that callers may put N in front of it.
		/// </summary>
		public static string ToSQL(string psValue, string psType)
		{
			return Quote(psValue);
		}

		/// <summary>
		/// An ISO 8601 literal that SQL Server reads the same in every language setting;
		/// DateTime.MinValue, the value of an unset date, gives NULL.
		/// </summary>
		public static string ToSQL(DateTime pdValue, string psType)
		{
			if (pdValue == DateTime.MinValue)
				return "NULL";
			return "'" + pdValue.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture) + "'";
		}

		public static int BoolToInt(bool pbValue)
		{
			return pbValue ? 1 : 0;
		}
		#endregion

		#region GetSeqNo 取得流水號
		/// <summary>
		/// The next number of a counter kept in the database under the given name.
		/// </summary>
		public static string GetSeqNo(string psSeqName)
		{
			CDAL loDAL = new CDAL();
			try
			{
				loDAL.CmdType = CmdType.StoredProcedure;
				return loDAL.ExecInt("GetSeqNo_sp", Quote(psSeqName)).ToString(CultureInfo.InvariantCulture);
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".GetSeqNo:" + e.Message, e);
			}
			finally
			{
				loDAL.CloseConn();
			}
		}
		#endregion
	}
}
