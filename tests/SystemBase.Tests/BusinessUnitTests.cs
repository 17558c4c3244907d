/*
 * Exercises the business-unit entities on the shared database. A CPubBU is saved, loaded, listed,
 * renamed, disabled and deleted, and its CPubBUDepartment rows are saved and deleted one at a time
 * and all together. An employee placed in a department then sees that BU alone, until a
 * PubUserType row of type 1 lets them see every BU. The helpers assert each save, so a failed save
 * stops the test at the helper.
 */
using System;
using Xunit;

namespace SystemBase.Tests
{
	/// <summary>
	/// Business units, their departments and the BUs of an employee (PubBU, PubBUDepartment,
	/// GetEmployeeBU, GetUserPrivBU_sp, PubUserType).
	/// </summary>
	public class BusinessUnitTests
	{
		/// <summary>
		/// Each BU gets its BUID from NewKey and a code of "C" followed by that BUID, so a BUID of
		/// K gives the code CK; IsOK starts true and the BUID is returned for later lookups.
		/// </summary>
		private static string SaveBU(string psName)
		{
			CPubBU loBU = new CPubBU();
			loBU.BUID = OrgData.NewKey("BU");
			loBU.BUCode = "C" + loBU.BUID;
			loBU.BUName = psName;
			loBU.BUDptNo = "D1";
			loBU.IsOK = true;
			Assert.True(loBU.Save(null));
			return loBU.BUID;
		}

		private static void AddDepartment(string psBUID, string psDeptNo)
		{
			CPubBUDepartment loDept = new CPubBUDepartment();
			loDept.BUID = psBUID;
			loDept.DEPTNO = psDeptNo;
			loDept.CreaEmp = "tester";
			Assert.True(loDept.Save(null));
		}

		/// <summary>
		/// Searches by BUID one by one, since the whole-table list also holds other tests' BUs.
		/// </summary>
		private static bool Contains(CPubBUs poBUs, string psBUID)
		{
			foreach (CPubBU loBU in poBUs)
				if (loBU.BUID == psBUID) return true;
			return false;
		}

		[Fact]
		public void BUIsSavedLoadedListedRenamedAndDeleted()
		{
			string lsBUID = SaveBU("Bu O'Neil");

			// The string constructor loads the BU with that BUID.
			CPubBU loBU = new CPubBU(lsBUID);
			Assert.Equal("Bu O'Neil", loBU.BUName);
			Assert.True(loBU.IsOK);
			Assert.Equal("Bu O'Neil", CPubBU.BUIDtoBUName(lsBUID));
			Assert.True(CPubBU.Exists(lsBUID));
			Assert.True(Contains(CPubBU.LoadAll(), lsBUID));
			Assert.Single(CPubBU.LoadPage(1, 1));

			loBU.BUName = "Renamed";
			loBU.IsOK = false;
			Assert.True(loBU.Save(null));
			Assert.Equal("Renamed", CPubBU.BUIDtoBUName(lsBUID));
			// Reloading shows that the false IsOK was stored, not only the rename.
			Assert.False(new CPubBU(lsBUID).IsOK);

			// Save sends the BUID unquoted: the stand-in passes the bare word as text.
			loBU.IsDeleted = true;
			Assert.True(loBU.Save(null));
			Assert.False(CPubBU.Exists(lsBUID));

			string lsOther = SaveBU("Other");
			// Delete takes a user name first and the BUID second.
			Assert.True(CPubBU.Delete("tester", lsOther));
			Assert.False(CPubBU.Exists(lsOther));
		}

		[Fact]
		public void DepartmentsOfABUAreSavedLoadedAndDeletedTogether()
		{
			string lsBUID = SaveBU("Depts");
			AddDepartment(lsBUID, "DA");
			AddDepartment(lsBUID, "DB");

			Assert.True(CPubBUDepartment.Exists(lsBUID, "DA"));
			CPubBUDepartment loDept = new CPubBUDepartment();
			Assert.True(loDept.Load(lsBUID, "DB"));
			Assert.Equal("tester", loDept.CreaEmp);
			// The unset CreaDate is stored as the time of the save.
			Assert.True(loDept.CreaDate > DateTime.Now.AddDays(-1));
			Assert.Equal(lsBUID, loDept.PubBU.BUID);
			// Only DA and DB exist yet, so the raw query over this BUID gives 2.
			Assert.Equal(2, CPubBUDepartment.LoadBySql("select * from PubBUDepartment where BUID='" + lsBUID + "'").Count);

			// Saving a loaded department marked deleted deletes that department only.
			AddDepartment(lsBUID, "DC");
			loDept.IsDeleted = true;
			Assert.True(loDept.Save(null));
			Assert.False(CPubBUDepartment.Exists(lsBUID, "DB"));
			Assert.True(CPubBUDepartment.Exists(lsBUID, "DA"));

			// Delete takes the BU's remaining departments.
			Assert.True(CPubBUDepartment.Delete("tester", lsBUID));
			Assert.False(CPubBUDepartment.Exists(lsBUID, "DA"));
			Assert.False(CPubBUDepartment.Exists(lsBUID, "DC"));
		}

		[Fact]
		public void EmployeeSeesTheBUOfItsDepartmentAndAPrivilegedUserSeesAll()
		{
			string lsDept = OrgData.NewKey("D");
			string lsBUID = SaveBU("Mine");
			SaveBU("Not mine");
			AddDepartment(lsBUID, lsDept);
			// The employee's only link to a BU is its department's row in PubBUDepartment.
			string lsEmp = OrgData.AddEmployee(lsDept);

			// Without a PubUserType row, the employee's privileged BUs are only the one of its
			// department, so "Not mine" is left out and HasBUPermission is false.
			Assert.Equal(lsBUID, CPubBU.getUserPubBU(lsEmp).BUID);
			Assert.Equal(lsBUID, CPubBU.GetUserBU(lsEmp));
			CPubBUs loPriv = CPubBU.getUserPrivBU(lsEmp);
			Assert.Single(loPriv);
			Assert.Equal("Mine", loPriv[0].BUName);
			Assert.False(CPubBU.HasBUPermission(lsEmp));
			// An unknown employee gives null from getUserPubBU but an empty string from GetUserBU.
			Assert.Null(CPubBU.getUserPubBU(OrgData.NewKey("E")));
			Assert.Equal("", CPubBU.GetUserBU(OrgData.NewKey("E")));

			// A user of type 1 in PubUserType may see every BU.
			CPubUserType loType = new CPubUserType();
			loType.UserID = lsEmp;
			loType.UserType = "1";
			Assert.True(loType.Save(null));
			Assert.True(CPubBU.HasBUPermission(lsEmp));
			// With user type 1, getUserPrivBU returns every BU, as many as LoadAll.
			Assert.Equal(CPubBU.LoadAll().Count, CPubBU.getUserPrivBU(lsEmp).Count);
		}
	}
}
