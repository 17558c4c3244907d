/*
 * Tests save, load, look up and delete user type records, system menu records and system
 * difference records against the database. Each test makes fresh keys with OrgData.NewKey so its
 * rows can be told apart from rows left by other runs, saves them with Save(null), and then checks
 * them through the static lookups, which return DataSet tables. The tests share no state except
 * the database.
 */
using System;
using System.Data;
using Xunit;

namespace SystemBase.Tests
{
	/// <summary>
	/// User types (PubUserType), system menus (SystemMenu) and system differences (SystemDifference).
	/// </summary>
	public class UserTypeSystemMenuTests
	{
		/// <summary>
		/// Saves a user type under SysID "SYS", then reads it back by UserID so that RowID and the
		/// other stored fields are filled in. Taking element [0] relies on the saved UserID
		/// matching a row.
		/// </summary>
		private static CPubUserType SaveUserType(string psUserID, string psUserType)
		{
			CPubUserType loType = new CPubUserType();
			loType.UserID = psUserID;
			loType.UserType = psUserType;
			loType.SysID = "SYS";
			Assert.True(loType.Save(null));
			return CPubUserType.LoadBySql("select * from PubUserType where UserID='" + psUserID + "'")[0];
		}

		[Fact]
		public void GroupPermissionFollowsUserTypeTwo()
		{
			string lsGroup = OrgData.NewKey("U");
			string lsPlain = OrgData.NewKey("U");
			CPubUserType loGroup = SaveUserType(lsGroup, "2");
			SaveUserType(lsPlain, "1");
			// Only UserType "2" gives group permission; "1" does not.
			Assert.True(CPubUserType.HasGroupPermission(lsGroup));
			Assert.False(CPubUserType.HasGroupPermission(lsPlain));

			CPubUserType loLoaded = new CPubUserType();
			Assert.True(CPubUserType.Exists(loGroup.RowID));
			Assert.True(loLoaded.Load(loGroup.RowID));
			Assert.Equal("SYS", loLoaded.SysID);
			// Saving the loaded record with type "1" turns the permission off for the same user,
			// so HasGroupPermission goes by the type as it is stored now.
			loLoaded.UserType = "1";
			Assert.True(loLoaded.Save(null));
			Assert.False(CPubUserType.HasGroupPermission(lsGroup));

			// Delete sends LUpBy unquoted: the stand-in passes the bare word as text.
			Assert.True(CPubUserType.Delete(loGroup.RowID, "tester"));
			Assert.False(CPubUserType.Exists(loGroup.RowID));
		}

		[Fact]
		public void UserTypeIsLoadedByEmployee()
		{
			string lsEmpNo = OrgData.NewKey("U");
			SaveUserType(lsEmpNo, "2");
			CPubUserType loLoaded = new CPubUserType(lsEmpNo);
			Assert.Equal(lsEmpNo, loLoaded.UserID);
			Assert.Equal("2", loLoaded.UserType);
			Assert.Equal("SYS", loLoaded.SysID);
			// Loading a key that was never saved returns false.
			Assert.False(new CPubUserType().Load(OrgData.NewKey("U")));
		}

		/// <summary>
		/// Fills in a menu without saving it. Both captions and TargetUrl come from the caption
		/// code; for example, code "M1A" gives "~/M1A.aspx".
		/// </summary>
		private static CSystemMenu NewSystemMenu(string psCaptionCode, string psFather, int pnLevel, int pnOrderNo)
		{
			CSystemMenu loMenu = new CSystemMenu();
			loMenu.CaptionCode = psCaptionCode;
			loMenu.FatherMenu = psFather;
			loMenu.CaptionCHS = "系統" + psCaptionCode;
			loMenu.CaptionEN = "System " + psCaptionCode;
			loMenu.NodeLevel = pnLevel;
			loMenu.OrderNo = pnOrderNo;
			loMenu.Visible = true;
			loMenu.TargetUrl = "~/" + psCaptionCode + ".aspx";
			return loMenu;
		}

		[Fact]
		public void SystemMenusAreFoundByLevelAndByFather()
		{
			string lsFather = OrgData.NewKey("M");
			Assert.True(NewSystemMenu(lsFather, "", 1, 1).Save(null));
			Assert.True(NewSystemMenu(lsFather + "B", lsFather, 2, 2).Save(null));
			// Child A is saved after B but has OrderNo 1, so the later check that A comes first
			// shows the result does not follow save order.
			Assert.True(NewSystemMenu(lsFather + "A", lsFather, 2, 1).Save(null));

			DataTable loChildren = CSystemMenu.GetMenuByFatherMenu(lsFather).Tables[0];
			Assert.Equal(2, loChildren.Rows.Count);
			Assert.Equal(lsFather + "A", loChildren.Rows[0]["CaptionCode"]);
			Assert.Equal("系統" + lsFather + "B", loChildren.Rows[1]["CaptionCHS"]);
			DataTable loLevel1 = CSystemMenu.GetMenuByLevel(1).Tables[0];
			// The level lookup includes the level-1 father but not its level-2 child.
			Assert.Single(loLevel1.Select("CaptionCode='" + lsFather + "'"));
			Assert.Empty(loLevel1.Select("CaptionCode='" + lsFather + "A'"));

			int lnSeqNO = Convert.ToInt32(loChildren.Rows[0]["SeqNO"]);
			CSystemMenu loMenu = new CSystemMenu();
			Assert.True(loMenu.Load(lnSeqNO));
			Assert.Equal("~/" + lsFather + "A.aspx", loMenu.TargetUrl);
			// A menu marked IsDeleted and then saved stops counting as existing. The other child
			// is removed by the static Delete below, which leaves the father with no children.
			loMenu.IsDeleted = true;
			Assert.True(loMenu.Save(null));
			Assert.False(CSystemMenu.Exists(lnSeqNO));
			Assert.True(CSystemMenu.Delete(null, Convert.ToInt32(loChildren.Rows[1]["SeqNO"])));
			Assert.Empty(CSystemMenu.GetMenuByFatherMenu(lsFather).Tables[0].Rows);
		}

		[Fact]
		public void SystemDifferencesAreFoundByTypeAndKeywords()
		{
			// The caller numbers a new difference itself.
			int lnSeqNo = new Random().Next(1000000, int.MaxValue);
			string lsKey = OrgData.NewKey("K");
			CSystemDifference loDiff = new CSystemDifference();
			loDiff.SeqNo = lnSeqNo;
			loDiff.Type = "LABEL";
			loDiff.Text = "Badge no.";
			loDiff.KeyWords = lsKey;
			loDiff.SystemName = "PRISON";
			// Save stores the difference under the caller's SeqNo, which is why Load(lnSeqNo) can
			// find it later.
			Assert.True(loDiff.Save(null));

			DataTable loFound = CSystemDifference.LoadDifference("LABEL", lsKey, "PRISON").Tables[0];
			Assert.Single(loFound.Rows);
			Assert.Equal("Badge no.", loFound.Rows[0]["Text"]);
			// An empty system name still finds the row, while a different name or a different type
			// finds nothing.
			Assert.Single(CSystemDifference.LoadDifference("LABEL", lsKey, "").Tables[0].Rows);
			Assert.Empty(CSystemDifference.LoadDifference("LABEL", lsKey, "OTHER").Tables[0].Rows);
			Assert.Empty(CSystemDifference.LoadDifference("TITLE", lsKey, "PRISON").Tables[0].Rows);

			CSystemDifference loLoaded = new CSystemDifference();
			Assert.True(loLoaded.Load(lnSeqNo));
			loLoaded.Text = "Card no.";
			Assert.True(loLoaded.Save(null));
			// Saving a loaded difference changes the stored text in place; a lookup still returns
			// it as the first row.
			Assert.Equal("Card no.", CSystemDifference.LoadDifference("LABEL", lsKey, "PRISON").Tables[0].Rows[0]["Text"]);
			Assert.True(CSystemDifference.Delete(null, lnSeqNo));
			Assert.False(CSystemDifference.Exists(lnSeqNo));
		}
	}
}
