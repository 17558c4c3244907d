/*
 * Checks how permission grants are stored, read back, checked and deleted. Grant saves one grant
 * row at a time and AddRoleUser saves one role membership, and the tests then call the static
 * load, check, exists and delete methods of CPubPermission. Each test uses its own function and
 * user keys, so counts such as 2 hold only if OrgData.NewKey gives keys that no earlier row uses.
 */
using System;
using Xunit;

namespace SystemBase.Tests
{
	/// <summary>
	/// Permissions of users and roles (PubPermission, GetPermAction_fn).
	/// </summary>
	public class PermissionTests
	{
		/// <summary>
		/// Saves one grant under a new GUID RowID and returns the entity, which still holds that
		/// RowID for later Load and Delete calls. For "ROLE" grants psUserID carries the role key,
		/// as the role load below shows by reading the role back from UserID.
		/// </summary>
		private static CPubPermission Grant(string psType, string psUserID, string psFunctionCode, string psActionCode, bool pbAuthorized)
		{
			CPubPermission loPerm = new CPubPermission();
			loPerm.RowID = Guid.NewGuid().ToString();
			loPerm.PermissionType = psType;
			loPerm.UserID = psUserID;
			loPerm.FunctionCode = psFunctionCode;
			loPerm.ActionCode = psActionCode;
			loPerm.Authorized = pbAuthorized;
			loPerm.LUpBy = "tester";
			Assert.True(loPerm.Save(null));
			return loPerm;
		}

		/// <summary>
		/// Adds psUserID to role psRoleID. No PubRole row is saved, so the role exists only as this
		/// GUID, and the role-based checks reach its grants through this membership alone.
		/// </summary>
		private static void AddRoleUser(string psRoleID, string psUserID)
		{
			CPubRoleUser loRoleUser = new CPubRoleUser();
			loRoleUser.RoleID = psRoleID;
			loRoleUser.UserID = psUserID;
			Assert.True(loRoleUser.Save(null));
		}

		[Fact]
		public void UserAndRoleGrantsAreLoadedAndChecked()
		{
			string lsFunc = OrgData.NewKey("F");
			string lsUser = OrgData.AddEmployee("D1");
			string lsRoleUser = OrgData.AddEmployee("D1");
			string lsRole = Guid.NewGuid().ToString();
			AddRoleUser(lsRole, lsRoleUser);
			// lsUser gets VIEW allowed and EDIT refused directly, while lsRoleUser gets EDIT only
			// through lsRole.
			Grant("USER", lsUser, lsFunc, "VIEW", true);
			Grant("USER", lsUser, lsFunc, "EDIT", false);
			Grant("ROLE", lsRole, lsFunc, "EDIT", true);

			CPubPermissions loUserPerms = CPubPermission.LoadUserPermission(lsUser, lsFunc);
			Assert.Equal(2, loUserPerms.Count);
			// The refused EDIT row is loaded first, ahead of VIEW, and it keeps Authorized false
			// rather than being left out.
			Assert.Equal("EDIT", loUserPerms[0].ActionCode);
			Assert.False(loUserPerms[0].Authorized);
			CPubPermissions loRolePerms = CPubPermission.LoadRolePermission(lsRole, lsFunc);
			Assert.Single(loRolePerms);
			Assert.Equal(lsRole, loRolePerms[0].UserID);

			// HasPermission: the user's own grants and those of the user's roles.
			Assert.True(CPubPermission.HasPermission(lsUser, lsFunc, "VIEW"));
			// A stored grant with Authorized false counts as no permission, even though the row
			// exists.
			Assert.False(CPubPermission.HasPermission(lsUser, lsFunc, "EDIT"));
			Assert.True(CPubPermission.HasPermission(lsRoleUser, lsFunc, "EDIT"));
			// The role's EDIT grant does not carry over to other actions: lsRoleUser has no VIEW
			// grant, either directly or through lsRole.
			Assert.False(CPubPermission.HasPermission(lsRoleUser, lsFunc, "VIEW"));
			// A user key with no grants and no roles is refused.
			Assert.False(CPubPermission.HasPermission(OrgData.NewKey("E"), lsFunc, "VIEW"));
			// HasRolePermission: the grants of the user's roles only.
			Assert.True(CPubPermission.HasRolePermission(lsRoleUser, lsFunc, "EDIT"));
			// lsUser's VIEW is a user grant and lsUser is in no role, so the role-only check
			// refuses it.
			Assert.False(CPubPermission.HasRolePermission(lsUser, lsFunc, "VIEW"));
		}

		[Fact]
		public void PermissionsAreDeletedByKeyAndByRowID()
		{
			string lsFunc = OrgData.NewKey("F");
			string lsUser = OrgData.NewKey("U");
			CPubPermission loA = Grant("USER", lsUser, lsFunc, "A", true);
			CPubPermission loB = Grant("USER", lsUser, lsFunc, "B", true);
			CPubPermission loC = Grant("USER", lsUser, lsFunc, "C", true);
			Grant("USER", lsUser, lsFunc, "D", true);

			Assert.True(CPubPermission.Exists("USER", lsUser, lsFunc, "A"));
			CPubPermission loLoaded = new CPubPermission();
			Assert.True(loLoaded.Load(loB.RowID));
			Assert.Equal("B", loLoaded.ActionCode);

			// Both Delete(CDAL, ...) overloads commit the transaction they begin.
			Assert.True(CPubPermission.Delete(null, "USER", lsUser, lsFunc, "A"));
			Assert.False(CPubPermission.Exists(loA.RowID));
			Assert.True(CPubPermission.Delete(null, loB.RowID));
			Assert.False(CPubPermission.Exists(loB.RowID));
			// A second delete of the same RowID finds no row and returns false.
			Assert.False(CPubPermission.Delete(null, loB.RowID));

			// The entity's Save sends DELETE with the RowID alone.
			Assert.True(loC.Load(loC.RowID));
			loC.IsDeleted = true;
			Assert.True(loC.Save(null));
			Assert.False(CPubPermission.Exists(loC.RowID));

			// The overload without a CDAL removes D, the last grant left, so LoadUserPermission
			// returns an empty list.
			Assert.True(CPubPermission.Delete("USER", lsUser, lsFunc, "D"));
			Assert.Empty(CPubPermission.LoadUserPermission(lsUser, lsFunc));
		}
	}
}
