using System;
using PelbeRiaDal;

namespace SystemBase.Tests
{
	/// <summary>
	/// The organisation data (employees, departments) that sites keep outside this library,
	/// written with plain SQL through CDAL; each call makes new unique keys.
	/// </summary>
	internal static class OrgData
	{
		public static string NewKey(string psPrefix)
		{
			return psPrefix + Guid.NewGuid().ToString("N").Substring(0, 8);
		}

		/// <summary>Adds an employee to Bemployee_VW and returns the employee code.</summary>
		public static string AddEmployee(string psDeptID)
		{
			string lsEmpNO = NewKey("E");
			Exec("insert into Bemployee_VW (EmpNO, EmpName, EmpEName, DeptID) values ("
				+ CUtility.Quote(lsEmpNO) + ", N'員工', 'Employee', " + CUtility.Quote(psDeptID) + ")");
			return lsEmpNO;
		}

		public static void Exec(string psSql)
		{
			CDAL loDAL = new CDAL();
			try
			{
				loDAL.CmdType = CmdType.Text;
				loDAL.ExecNonQuery(psSql);
			}
			finally
			{
				loDAL.CloseConn();
			}
		}
	}
}
