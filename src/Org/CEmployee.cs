using System;
using System.Data.SqlClient;
using PelbeRiaDal;

namespace Org
{
	/// <summary>
	/// Employees as the organisation data (Bemployee_VW) holds them.
	/// </summary>
	public class CEmployee
	{
		static public readonly string ClassName = "CEmployee";

		/// <summary>
		/// The numeric id of the employee with this code; 0 when there is none.
		/// </summary>
		public static int GetUserID(string psUserCode)
		{
			CDAL loDAL = new CDAL();
			try
			{
				SqlCommand loCmd = new SqlCommand("select UserID from Bemployee_VW where EmpNO=@EmpNO", loDAL.Connection);
				loCmd.Parameters.Add("@EmpNO", System.Data.SqlDbType.VarChar, 20).Value = psUserCode == null ? "" : psUserCode;
				object loValue = loCmd.ExecuteScalar();
				return (loValue == null || loValue == DBNull.Value) ? 0 : Convert.ToInt32(loValue);
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".GetUserID:" + e.Message, e);
			}
			finally
			{
				loDAL.CloseConn();
			}
		}
	}
}
