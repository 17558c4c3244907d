/*
 * Tests menus and their actions: a menu's Save writes the actions set in PubMenuActions along with
 * it, LoadPubMenuAction and CPubMenuAction.LoadDetail read them back, and deleting a menu removes
 * its actions too. SaveMenuTree builds the fixture each test starts from, a parent that needs
 * permission with actions A1 and A2 and a child that does not. Grant adds a USER permission row
 * for one action, which LoadAllHasPerm and GetMenuActionPerm then reflect. Codes come from NewKey
 * so tests do not share rows.
 */
using System;
using Xunit;

namespace SystemBase.Tests
{
	/// <summary>
	/// Menus with their actions (PubMenu, PubMenuAction) and which of them a user may use.
	/// </summary>
	public class MenuTests
	{
		private static CPubMenuAction NewAction(string psFunctionCode, string psActionCode, int pnOrderNo)
		{
			CPubMenuAction loAction = new CPubMenuAction();
			loAction.FunctionCode = psFunctionCode;
			loAction.ActionCode = psActionCode;
			loAction.OrderNo = pnOrderNo;
			loAction.ActionCName = "動作" + psActionCode;
			loAction.ActionEName = "Action " + psActionCode;
			return loAction;
		}

		private static CPubMenu NewMenu(string psFunctionCode, string psSuperior, bool pbEnabled, bool pbRequirePermission)
		{
			CPubMenu loMenu = new CPubMenu();
			loMenu.AppCode = "APP";
			loMenu.FunctionCode = psFunctionCode;
			loMenu.Superior = psSuperior;
			loMenu.Caption = "Menu " + psFunctionCode;
			loMenu.CaptionTW = "選單";
			// A menu with no superior is at level 1, a child at level 2.
			loMenu.NodeLevel = psSuperior == "" ? 1 : 2;
			loMenu.Visible = true;
			loMenu.Enabled = pbEnabled;
			loMenu.RequirePermission = pbRequirePermission;
			loMenu.LUpBy = "tester";
			return loMenu;
		}

		/// <summary>A parent menu that needs permission, with actions A1 and A2, and an open child.</summary>
		private static string SaveMenuTree()
		{
			string lsCode = OrgData.NewKey("F");
			CPubMenu loMenu = NewMenu(lsCode, "", true, true);
			loMenu.HasSubitem = true;
			loMenu.PubMenuActions = new CPubMenuActions();
			// The actions are added out of order, A2 first, so the load can show that they come
			// back with A1 first.
			loMenu.PubMenuActions.Add(NewAction(lsCode, "A2", 2));
			loMenu.PubMenuActions.Add(NewAction(lsCode, "A1", 1));
			Assert.True(loMenu.Save(null));
			Assert.True(NewMenu(lsCode + "C", lsCode, true, false).Save(null));
			return lsCode;
		}

		private static void Grant(string psUserCode, string psFunctionCode, string psActionCode)
		{
			CPubPermission loPerm = new CPubPermission();
			// Each grant gets a new RowID.
			loPerm.RowID = Guid.NewGuid().ToString();
			loPerm.PermissionType = "USER";
			loPerm.UserID = psUserCode;
			loPerm.FunctionCode = psFunctionCode;
			loPerm.ActionCode = psActionCode;
			loPerm.Authorized = true;
			Assert.True(loPerm.Save(null));
		}

		[Fact]
		public void MenuWithActionsIsSavedInOneSaveAndItsChildrenAreFound()
		{
			string lsCode = SaveMenuTree();

			CPubMenu loMenu = new CPubMenu();
			Assert.True(CPubMenu.Exists(lsCode));
			Assert.True(loMenu.Load(lsCode));
			Assert.Equal("選單", loMenu.CaptionTW);
			Assert.True(loMenu.RequirePermission);
			Assert.Equal(36, loMenu.RowGuid.Length);
			Assert.True(loMenu.LoadPubMenuAction(lsCode));
			Assert.Equal(2, loMenu.PubMenuActions.Count);
			Assert.Equal("A1", loMenu.PubMenuActions[0].ActionCode);
			Assert.Equal("動作A2", loMenu.PubMenuActions[1].ActionCName);

			CPubMenus loAll = CPubMenu.LoadAll();
			// GetChildMenus picks the children of lsCode out of the loaded list; only the child
			// saved by SaveMenuTree qualifies.
			CPubMenus loChildren = CPubMenu.GetChildMenus(ref loAll, lsCode);
			Assert.Single(loChildren);
			Assert.Equal(lsCode + "C", loChildren[0].FunctionCode);
			Assert.Single(CPubMenu.LoadByItem("Superior = '" + lsCode + "'"));

			// Saving the loaded menu again edits it and leaves its actions as they are.
			loMenu.Caption = "Edited";
			Assert.True(loMenu.Save(null));
			Assert.True(loMenu.Load(lsCode));
			Assert.Equal("Edited", loMenu.Caption);
			Assert.Equal(2, CPubMenuAction.LoadDetail(lsCode).Count);
		}

		[Fact]
		public void OnlyEnabledMenusAndPermittedMenusAreListed()
		{
			string lsCode = SaveMenuTree();
			string lsOff = OrgData.NewKey("F");
			// A disabled menu that needs no permission, showing that being disabled alone keeps a
			// menu off both lists.
			Assert.True(NewMenu(lsOff, "", false, false).Save(null));
			string lsUser = OrgData.NewKey("U");
			Grant(lsUser, lsCode, "A2");

			CPubMenus loEnabled = CPubMenu.LoadAllEnable();
			Assert.NotNull(loEnabled.Find(lsCode));
			Assert.Null(loEnabled.Find(lsOff));

			CPubMenus loGranted = CPubMenu.LoadAllHasPerm(lsUser);
			// The granted user sees the parent through the A2 grant and the child because it needs
			// no permission.
			Assert.NotNull(loGranted.Find(lsCode));
			Assert.NotNull(loGranted.Find(lsCode + "C"));
			Assert.Null(loGranted.Find(lsOff));
			// A user with no grant misses the parent but still gets the child.
			CPubMenus loOther = CPubMenu.LoadAllHasPerm(OrgData.NewKey("U"));
			Assert.Null(loOther.Find(lsCode));
			Assert.NotNull(loOther.Find(lsCode + "C"));

			// Both of the menu's actions come back, each flagged by whether this user holds a
			// grant for it: A1 not, A2 yes.
			CPubMenuActionPerms loPerms = CPubMenuActionPerm.GetMenuActionPerm("user", lsUser, lsCode);
			Assert.Equal(2, loPerms.Count);
			Assert.False(loPerms.Find(lsCode, "A1").Authorized);
			Assert.True(loPerms.Find(lsCode, "A2").Authorized);
		}

		[Fact]
		public void ActionsAreDeletedOneByOneAndWithTheirMenu()
		{
			string lsCode = SaveMenuTree();

			// The entity's Save deletes that action only, not its siblings.
			CPubMenuAction loAction = new CPubMenuAction();
			// Load takes the function code and the action code together as the action's key.
			Assert.True(loAction.Load(lsCode, "A1"));
			loAction.IsDeleted = true;
			Assert.True(loAction.Save(null));
			Assert.False(CPubMenuAction.Exists(lsCode, "A1"));
			Assert.True(CPubMenuAction.Exists(lsCode, "A2"));

			// Delete commits the transaction it begins.
			Assert.True(CPubMenuAction.Delete(null, lsCode, "A2"));
			Assert.False(CPubMenuAction.Exists(lsCode, "A2"));

			CPubMenu loMenu = new CPubMenu();
			loMenu.Load(lsCode);
			// Assigning a new list that holds only A3 and saving the menu adds A3.
			loMenu.PubMenuActions = new CPubMenuActions();
			loMenu.PubMenuActions.Add(NewAction(lsCode, "A3", 3));
			Assert.True(loMenu.Save(null));
			Assert.True(CPubMenuAction.Exists(lsCode, "A3"));

			// Delete reads the menu before it deletes the menu's actions and the menu.
			Assert.True(CPubMenu.Delete(null, lsCode));
			Assert.False(CPubMenu.Exists(lsCode));
			Assert.Empty(CPubMenuAction.LoadDetail(lsCode));

			// The entity's Save removes a menu with its actions too.
			CPubMenu loChild = new CPubMenu();
			// The child still exists after the parent's deletion and gets an action of its own
			// before it is removed.
			Assert.True(loChild.Load(lsCode + "C"));
			loChild.PubMenuActions = new CPubMenuActions();
			loChild.PubMenuActions.Add(NewAction(lsCode + "C", "A1", 1));
			Assert.True(loChild.Save(null));
			loChild.IsDeleted = true;
			// PubMenuActions is cleared before the deleting Save, yet the child's A1 action is
			// removed as well.
			loChild.PubMenuActions = null;
			Assert.True(loChild.Save(null));
			Assert.False(CPubMenu.Exists(lsCode + "C"));
			Assert.False(CPubMenuAction.Exists(lsCode + "C", "A1"));
		}
	}
}
