/*
 * Tests roles and role membership. A role is saved together with its users in one Save, then found
 * by name, by GUID and by part of its name, and removed through entity Saves and static deletes.
 * IsAdmin and the related checks work from membership rows alone, while IsSysAdmin depends on a
 * role carrying a particular name. OpenSessions counts database sessions before and after a delete
 * to show that the delete closes the connection it opened.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PelbeRiaDal;
using Xunit;

namespace SystemBase.Tests
{
	/// <summary>
	/// Roles with their users (PubRole, PubRoleUser) and the role checks built on them.
	/// </summary>
	public class RoleTests
	{
		/// <summary>
		/// Builds an unsaved membership row. The caller either saves it directly or adds it to a
		/// role's user list.
		/// </summary>
		private static CPubRoleUser NewRoleUser(string psRoleID, string psUserID)
		{
			CPubRoleUser loRoleUser = new CPubRoleUser();
			loRoleUser.RoleID = psRoleID;
			loRoleUser.UserID = psUserID;
			loRoleUser.LUpBy = "tester";
			return loRoleUser;
		}

		/// <summary>Saves a role with two users; the caller gives the RoleID to role and users.</summary>
		private static CPubRole SaveRole(string psName, string psUser1, string psUser2)
		{
			CPubRole loRole = new CPubRole();
			// A new GUID per call keeps each saved role apart, even when two roles share a name.
			loRole.RoleID = Guid.NewGuid().ToString();
			loRole.Name = psName;
			loRole.Note = "角色";
			loRole.AllowDelete = true;
			loRole.PubRoleUsers = new CPubRoleUsers();
			loRole.PubRoleUsers.Add(NewRoleUser(loRole.RoleID, psUser1));
			loRole.PubRoleUsers.Add(NewRoleUser(loRole.RoleID, psUser2));
			Assert.True(loRole.Save(null));
			return loRole;
		}

		/// <summary>The database sessions open once the idle pooled connections are closed.</summary>
		private static int OpenSessions()
		{
			// Clearing the pools first drops idle pooled connections, so that an idle pooled
			// connection does not make the two counts differ.
			SqlConnection.ClearAllPools();
			CDAL loDAL = new CDAL();
			try
			{
				loDAL.CmdType = CmdType.Text;
				return loDAL.ExecInt("select count(*) from information_schema.processlist");
			}
			finally
			{
				// The connection is closed in finally, so this helper leaves no session of its own
				// behind for the next count.
				loDAL.CloseConn();
			}
		}

		[Fact]
		public void RoleWithUsersIsSavedAndFound()
		{
			string lsName = OrgData.NewKey("Role ");
			// Only the first user is an employee, and LoadRoleUsers still returns both rows.
			string lsUser = OrgData.AddEmployee("D1");
			CPubRole loSaved = SaveRole(lsName, lsUser, OrgData.NewKey("U"));

			CPubRole loRole = new CPubRole();
			Assert.True(CPubRole.Exists(lsName));
			Assert.True(CPubRole.Exists_Guid(loSaved.RoleID));
			Assert.True(loRole.Load(lsName));
			Assert.Equal(loSaved.RoleID, loRole.RoleID);
			Assert.Equal("角色", loRole.Note);
			Assert.True(loRole.AllowDelete);
			Assert.True(loRole.LoadPubRoleUser(loRole.RoleID));
			Assert.Equal(2, loRole.PubRoleUsers.Count);
			Assert.NotNull(loRole.PubRoleUsers.Find(loRole.RoleID, lsUser));

			// LIKE matches a part of the name.
			CPubRoles loLike = CPubRole.LoadLike(lsName.Substring(3));
			Assert.Single(loLike);
			Assert.Equal(lsName, loLike[0].Name);

			DataSet loUsers = CPubRoleUser.LoadRoleUsers(loRole.RoleID);
			Assert.Equal(2, loUsers.Tables[0].Rows.Count);
			// EmpName is the employee name stored for lsUser.
			Assert.Equal("員工", loUsers.Tables[0].Select("UserID='" + lsUser + "'")[0]["EmpName"]);

			// A new role without a name is refused.
			CPubRole loNameless = new CPubRole();
			loNameless.RoleID = Guid.NewGuid().ToString();
			// Save throws for a new role without a Name, and the check after it shows that no row
			// was written.
			Assert.Throws<Exception>(() => loNameless.Save(null));
			Assert.False(CPubRole.Exists_Guid(loNameless.RoleID));
		}

		[Fact]
		public void RoleChecksLookAtTheRoleIDAndIsSysAdminAtTheRoleName()
		{
			string lsUser = OrgData.NewKey("U");
			// The role id IsAdmin checks; no PubRole row is needed.
			Assert.True(NewRoleUser("0d836f10-3391-47fb-b8de-e6e38a6c357d", lsUser).Save(null));
			Assert.True(NewRoleUser("b5a9867e-cc7b-48e9-bfb6-1d023ca949ff", lsUser).Save(null));
			Assert.True(CPubRoleUser.IsAdmin(lsUser));
			Assert.True(CPubRoleUser.IsUPSPower(lsUser));
			Assert.False(CPubRoleUser.IsAlarmUser(lsUser));
			Assert.False(CPubRoleUser.IsAdmin(OrgData.NewKey("U")));

			string lsAdmin = OrgData.NewKey("U");
			// IsSysAdmin holds for a member of a role with this name and stops holding once that
			// role is deleted, while lsUser, who is in no such role, is refused.
			CPubRole loRole = SaveRole("System Administrator", lsAdmin, OrgData.NewKey("U"));
			Assert.True(CSysUtility.IsSysAdmin(lsAdmin));
			Assert.False(CSysUtility.IsSysAdmin(lsUser));
			Assert.True(CPubRole.Delete(null, loRole.RoleID));
			Assert.False(CSysUtility.IsSysAdmin(lsAdmin));
		}

		[Fact]
		public void RoleUserAndRoleAreDeleted()
		{
			string lsName = OrgData.NewKey("Role ");
			string lsKeep = OrgData.NewKey("U");
			string lsGone = OrgData.NewKey("U");
			CPubRole loSaved = SaveRole(lsName, lsKeep, lsGone);

			// The entity's Save deletes that user only, not the role's other users.
			CPubRoleUser loRoleUser = new CPubRoleUser();
			Assert.True(loRoleUser.Load(loSaved.RoleID, lsGone));
			loRoleUser.IsDeleted = true;
			Assert.True(loRoleUser.Save(null));
			Assert.False(CPubRoleUser.Exists(loSaved.RoleID, lsGone));
			Assert.True(CPubRoleUser.Exists(loSaved.RoleID, lsKeep));

			CPubRoleUser loKept = new CPubRoleUser();
			Assert.True(loKept.Load(loSaved.RoleID, lsKeep));
			Assert.True(CPubRoleUser.Exists(loKept.RowGuid));
			// Delete_Guid removes a membership by its RowGuid instead of by role and user.
			Assert.True(CPubRoleUser.Delete_Guid(null, loKept.RowGuid));
			Assert.False(CPubRoleUser.Exists(loSaved.RoleID, lsKeep));

			// Delete with an SQL text closes the connection it opened.
			Assert.True(NewRoleUser(loSaved.RoleID, lsKeep).Save(null));
			// The count is taken right before the delete, so the comparison after it measures that
			// call alone.
			int lnSessions = OpenSessions();
			Assert.True(CPubRoleUser.Delete("delete from PubRoleUser where RoleID='" + loSaved.RoleID + "'"));
			Assert.False(CPubRoleUser.Exists(loSaved.RoleID, lsKeep));
			Assert.Equal(lnSessions, OpenSessions());

			// The role's Save deletes by the role's Name, with its users.
			string lsUser = OrgData.NewKey("U");
			CPubRole loRole = new CPubRole();
			Assert.True(loRole.Load_Guid(loSaved.RoleID));
			// A new list holding a single user adds that user on Save. The earlier members were
			// already deleted above.
			loRole.PubRoleUsers = new CPubRoleUsers();
			loRole.PubRoleUsers.Add(NewRoleUser(loRole.RoleID, lsUser));
			Assert.True(loRole.Save(null));
			Assert.True(CPubRoleUser.Exists(loRole.RoleID, lsUser));
			loRole.IsDeleted = true;
			// The user list is cleared, yet the membership of lsUser is still removed along with
			// the role.
			loRole.PubRoleUsers = null;
			Assert.True(loRole.Save(null));
			Assert.False(CPubRole.Exists(lsName));
			Assert.False(CPubRoleUser.Exists(loRole.RoleID, lsUser));

			// CPubRole.Delete passes the RoleID.
			CPubRole loOther = SaveRole(OrgData.NewKey("Role "), OrgData.NewKey("U"), OrgData.NewKey("U"));
			Assert.True(CPubRole.Delete(null, loOther.RoleID));
			Assert.False(CPubRole.Exists_Guid(loOther.RoleID));
		}
	}
}
