/*
 * Drives CSysUtility against the database, mostly inside a WebHost for a given language. Rows come
 * either from the library's entity Saves or from parametrised inserts through Insert. Every key is
 * a prefix plus eight hex characters, which keeps one test's rows out of another's lists. Each
 * language-dependent call runs once under WebHost("zh-tw") and once under WebHost("en-us"), while
 * calls without a placeholder or a language choice run outside any WebHost. The last tests write
 * config codes, then listen on loopback UDP ports to see which notices reach which configured
 * target.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web.UI.WebControls;
using PelbeRiaDal;
using Xunit;

namespace SystemBase.Tests
{
	/// <summary>
	/// CSysUtility: list controls, look-ups in the session's language ("zh-tw" Chinese, else
	/// English), config values and UDP notices to the targets kept in config.
	/// </summary>
	public class SysUtilityTests
	{
		#region Test data
		/// <summary>
		/// ToString("N") gives 32 hex digits without hyphens, and the first eight are upper-cased
		/// after the prefix. For example, prefix "T" and a GUID starting 3f2a9c01 give "T3F2A9C01".
		/// </summary>
		private static string NewKey(string psPrefix)
		{
			return psPrefix + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
		}

		/// <summary>
		/// A row of a table the library has no class for, through a parametrised command.
		/// </summary>
		private static void Insert(string psSql, params object[] paValues)
		{
			CDAL loDAL = new CDAL();
			try
			{
				SqlCommand loCmd = new SqlCommand(psSql, loDAL.Connection);
				// The i-th value binds to @p{i}, so the SQL must name its placeholders @p0, @p1
				// and so on, in argument order. Spaces and quotes in the values reach the table
				// exactly as typed.
				for (int i = 0; i < paValues.Length; i++)
					loCmd.Parameters.AddWithValue("@p" + i, paValues[i]);
				loCmd.ExecuteNonQuery();
			}
			finally
			{
				// The connection is closed in finally, so it closes even when ExecuteNonQuery
				// throws.
				loDAL.CloseConn();
			}
		}

		/// <summary>
		/// A new option with items B "乙" (OrderBy 1) and A "甲" (OrderBy 2), saved in one go.
		/// </summary>
		private static void SaveOption(string psTypeCode, string psOptionCode)
		{
			CBReqOption loOption = new CBReqOption();
			loOption.TypeCode = psTypeCode;
			loOption.OptionCode = psOptionCode;
			loOption.OptionCDesc = "顏色";
			loOption.OptionEDesc = "Colour";
			loOption.BReqOptionItems = new CBReqOptionItems();
			// B gets OrderBy 1 and A gets OrderBy 2, and the look-ups below expect B before A
			// ("B=乙|A=甲") rather than alphabetical order.
			loOption.BReqOptionItems.Add(RequestTypeTests.NewItem("B", "乙", "1"));
			loOption.BReqOptionItems.Add(RequestTypeTests.NewItem("A", "甲", "2"));
			Assert.True(loOption.Save(null));
		}

		/// <summary>
		/// A new enabled request type "需求"/"Request" with the option COLOR of SaveOption.
		/// </summary>
		private static string SaveRequestType()
		{
			string lsType = NewKey("T");
			CBRequestType loType = new CBRequestType();
			loType.ReqCode = lsType;
			loType.ReqCDesc = "需求";
			loType.ReqEDesc = "Request";
			// The type is saved first and the option separately. Enabled is left unset, so the
			// type still appears in the list of enabled types.
			Assert.True(loType.Save(null));
			SaveOption(lsType, "COLOR");
			return lsType;
		}

		/// <summary>
		/// A new area "北區"/"North" with factories F1 and INDIA.
		/// </summary>
		private static string SaveArea()
		{
			CBArea loArea = new CBArea();
			loArea.AreaCode = NewKey("A");
			loArea.AreaCName = "北區";
			loArea.AreaEName = "North";
			loArea.BFactorys = new CBFactorys();
			// INDIA is the code that BindFactoryList selects when it is given an empty code, as
			// the list test checks.
			foreach (string lsCode in new[] { "F1", "INDIA" })
			{
				CBFactory loFactory = new CBFactory();
				loFactory.AreaCode = loArea.AreaCode;
				loFactory.FactoryCode = lsCode;
				loFactory.FactoryCName = "廠" + lsCode;
				loFactory.FactoryEName = "Factory " + lsCode;
				loArea.BFactorys.Add(loFactory);
			}
			Assert.True(loArea.Save(null));
			return loArea.AreaCode;
		}

		/// <summary>
		/// "value=text" of each item, joined by "|".
		/// </summary>
		private static string Show(IEnumerable<ListItem> paItems)
		{
			// For example, items A1/Pump and A2/Valve give "A1=Pump|A2=Valve", and an empty
			// sequence gives an empty string.
			return string.Join("|", paItems.Select(i => i.Value + "=" + i.Text));
		}

		private static string Show(ListItemCollection poItems)
		{
			// ListItemCollection is not generic, so Cast<ListItem> adapts it to the IEnumerable
			// overload.
			return Show(poItems.Cast<ListItem>());
		}

		private static string TextOf(ListItem[] paItems, string psValue)
		{
			// Single throws unless exactly one item has the value, so a missing or duplicated item
			// fails the test at this point.
			return paItems.Single(i => i.Value == psValue).Text;
		}
		#endregion

		#region List controls
		[Fact]
		public void PlaceholderAndDataSetItemsNeedNoDatabase()
		{
			// The placeholder's value is NULL in both languages. Only its text follows the session
			// language.
			using (new WebHost("zh-tw"))
				Assert.Equal("NULL=--请选择--", Show(CSysUtility.AddNullItems()));
			using (new WebHost("en-us"))
				Assert.Equal("NULL=--Select--", Show(CSysUtility.AddNullItems()));

			DataSet loSet = new DataSet();
			DataTable loTable = loSet.Tables.Add();
			loTable.Columns.Add("AssertID");
			loTable.Columns.Add("AssertName");
			loTable.Columns.Add("Other");
			loTable.Rows.Add("A1", "Pump", "x");
			loTable.Rows.Add("A2", "Valve", "y");
			// Without column names, the first column becomes the value and the second the text,
			// and Other is ignored.
			Assert.Equal("A1=Pump|A2=Valve", Show(CSysUtility.DataSetToListItem(loSet)));
			// When names are given, the first one supplies the text and the second the value:
			// AssertID and Other on the row A1/x give "x=A1".
			Assert.Equal("x=A1|y=A2", Show(CSysUtility.DataSetToListItem(loSet, "AssertID", "Other")));
			loTable.Clear();
			// A table with no rows gives no items.
			Assert.Empty(CSysUtility.DataSetToListItem(loSet));
		}

		[Fact]
		public void ListsAreFilledFromTwoColumnQueries()
		{
			string lsType = NewKey("T");
			// The rows are inserted in reverse key order and Valve is padded with spaces. The
			// query's order by and the trimming in the fill still give "-1" first and "Valve"
			// without spaces.
			Insert("insert into DataAssert (AssertID, AssertName, AssertTypeID) values (@p0, @p1, @p2)", lsType + "-2", " Valve ", lsType);
			Insert("insert into DataAssert (AssertID, AssertName, AssertTypeID) values (@p0, @p1, @p2)", lsType + "-1", "Pump", lsType);
			string lsSql = "select AssertID,AssertName from DataAssert(nolock) where AssertTypeID=" + CUtility.Quote(lsType) + " order by AssertID";
			string lsRows = lsType + "-1=Pump|" + lsType + "-2=Valve";
			// The same list is filled several times, and each expected string holds only the
			// latest items, so every fill replaces the items rather than appending to them.
			DropDownList loDdl = new DropDownList();
			using (new WebHost("zh-tw"))
			{
				CSysUtility.FillDDL2(loDdl, lsSql, true);
				Assert.Equal("NULL=--请选择--|" + lsRows, Show(loDdl.Items));
			}
			using (new WebHost("en-us"))
			{
				CSysUtility.FillDDL2(loDdl, lsSql, true);
				Assert.Equal("NULL=--Select--|" + lsRows, Show(loDdl.Items));
				// For this type, GetAssertDDLBind gives the same list as the hand-written query.
				CSysUtility.GetAssertDDLBind(loDdl, true, lsType);
				Assert.Equal("NULL=--Select--|" + lsRows, Show(loDdl.Items));
			}
			// Without the placeholder no session is needed.
			CSysUtility.FillDDL2(loDdl, lsSql, false);
			Assert.Equal(lsRows, Show(loDdl.Items));
			ListBox loList = new ListBox();
			loList.Items.Add("old");
			// The "old" item does not survive, so FillListBox clears the list before filling it.
			CSysUtility.FillListBox(loList, lsSql);
			Assert.Equal(lsRows, Show(loList.Items));
		}

		[Fact]
		public void OptionAndDepartmentListsAreFilledInTheSessionLanguage()
		{
			string lsType = SaveRequestType();
			string lsDept = NewKey("D");
			// The Chinese department name is padded with spaces and comes back trimmed.
			Insert("insert into Department (DeptCode, CnName, EnName) values (@p0, @p1, @p2)", lsDept, " 資訊部 ", "IT");
			DropDownList loDdl = new DropDownList();
			using (new WebHost("zh-tw"))
			{
				// With the placeholder on, FillDDL adds an item whose value and text are both
				// empty, unlike the NULL placeholder of FillDDL2.
				CSysUtility.FillDDL(ref loDdl, lsType, "COLOR", true);
				Assert.Equal("=|B=乙|A=甲", Show(loDdl.Items));
				// GetALLDept's placeholder uses the value NULL, and the department text follows
				// the session language: CnName under zh-tw, EnName under en-us.
				CSysUtility.GetALLDept(loDdl, true);
				Assert.Equal("NULL", loDdl.Items[0].Value);
				Assert.Equal("資訊部", loDdl.Items.FindByValue(lsDept).Text);
			}
			using (new WebHost("en-us"))
			{
				// In English the item text is ItemEDesc, which NewItem sets to "Item " plus the
				// code.
				CSysUtility.FillDDL(ref loDdl, lsType, "COLOR", false);
				Assert.Equal("B=Item B|A=Item A", Show(loDdl.Items));
				CSysUtility.GetALLDept(loDdl, false);
				Assert.Null(loDdl.Items.FindByValue("NULL"));
				Assert.Equal("IT", loDdl.Items.FindByValue(lsDept).Text);
			}
		}

		[Fact]
		public void AreaAndFactoryListsSelectTheGivenCode()
		{
			string lsArea = SaveArea();
			DropDownList loDdl = new DropDownList();
			using (new WebHost("zh-tw"))
			{
				// The code is passed padded and in lower case, yet the matching area is selected,
				// so BindAreaList trims the code and compares it without regard to case.
				CSysUtility.BindAreaList(loDdl, " " + lsArea.ToLower() + " ", true);
				Assert.Equal("NULL=--请选择--", Show(new[] { loDdl.Items[0] }));
				Assert.Equal(lsArea + "=北區", Show(new[] { loDdl.SelectedItem }));
			}
			using (new WebHost("en-us"))
			{
				// Lower-case "f1" selects F1 in the same way.
				CSysUtility.BindFactoryList(loDdl, lsArea, "f1", true);
				Assert.Equal("NULL=--Select--|F1=Factory F1|INDIA=Factory INDIA", Show(loDdl.Items));
				Assert.Equal("F1", loDdl.SelectedValue);
			}
			// With no code given the list falls back to the fixed default.
			CSysUtility.BindFactoryList(loDdl, lsArea, "", false);
			Assert.Equal("INDIA", loDdl.SelectedValue);
		}
		#endregion

		#region Look-ups
		[Fact]
		public void OptionItemsAreLookedUpInBothLanguages()
		{
			string lsType = SaveRequestType();
			string lsPublic = NewKey("P");
			// With PUBLIC as the type code, the one-argument GetOptionItems finds the option by
			// its code alone.
			SaveOption("PUBLIC", lsPublic);
			// The three-argument GetOptionItems returns this row, matched on type, parent option
			// code and item code.
			Insert("insert into BReqOption2_vw (TypeCode, ParentCode, ItemCode, ItemCDesc) values (@p0, @p1, @p2, @p3)", lsType, "COLOR", "SUB", "子項");
			using (new WebHost("zh-tw"))
			{
				Assert.Equal("B=乙|A=甲", Show(CSysUtility.GetOptionItems(lsType, "COLOR")));
				Assert.Equal("B=乙|A=甲", Show(CSysUtility.GetOptionItems(lsPublic)));
			}
			using (new WebHost("en-us"))
			{
				Assert.Equal("B=Item B|A=Item A", Show(CSysUtility.GetOptionItems(lsType, "COLOR")));
				Assert.Equal("B=Item B|A=Item A", Show(CSysUtility.GetOptionItems(lsPublic)));
			}
			// GetOptionItemsForCHS gives the Chinese text without any WebHost.
			Assert.Equal("B=乙|A=甲", Show(CSysUtility.GetOptionItemsForCHS(lsType, "COLOR")));
			Assert.Equal("SUB=子項", Show(CSysUtility.GetOptionItems(lsType, "COLOR", "SUB")));
			Assert.Equal(new[] { "B", "A" }, CSysUtility.GetStringOptionItems(lsType, "COLOR"));
			Assert.Equal(2, CSysUtility.GetOptionItemCount(lsType, "COLOR"));
			// The last argument chooses the text, "C" for ItemCDesc and "E" for ItemEDesc. This
			// overload also takes the option code before the type.
			Assert.Equal("甲", CSysUtility.GetOptionItemDesc("COLOR", lsType, "A", "C"));
			Assert.Equal("Item A", CSysUtility.GetOptionItemDesc("COLOR", lsType, "A", "E"));
			// The three-argument form returns Chinese without a WebHost, and an unknown item code
			// gives an empty string.
			Assert.Equal("甲", CSysUtility.GetOptionItemDesc(lsType, "COLOR", "A"));
			Assert.Equal("", CSysUtility.GetOptionItemDesc(lsType, "COLOR", "NONE"));
			// GetOptionSingleValue returns one of the option's item codes, and the check accepts
			// either.
			Assert.Contains(CSysUtility.GetOptionSingleValue(lsType, "COLOR"), new[] { "A", "B" });
			DataTable loValues = CSysUtility.GetOptionMultipleValue(lsType, "COLOR").Tables[0];
			// The DataSet has a Value column holding every item code. Sorting the codes makes the
			// comparison independent of row order.
			Assert.Equal("A,B", string.Join(",", loValues.Rows.Cast<DataRow>().Select(r => r["Value"]).OrderBy(v => v)));
		}

		[Fact]
		public void AreasAndFactoriesAreNamedInBothLanguages()
		{
			string lsArea = SaveArea();
			using (new WebHost("zh-tw"))
			{
				// Area and factory names both follow the session language.
				Assert.Equal("北區", TextOf(CSysUtility.GetAreaList(), lsArea));
				Assert.Equal("北區", CSysUtility.GetAreaName(lsArea));
				Assert.Equal("廠INDIA", CSysUtility.GetFactoryName(lsArea, "INDIA"));
			}
			using (new WebHost("en-us"))
			{
				Assert.Equal("North", TextOf(CSysUtility.GetAreaList(), lsArea));
				Assert.Equal("North", CSysUtility.GetAreaName(lsArea));
				Assert.Equal("Factory INDIA", CSysUtility.GetFactoryName(lsArea, "INDIA"));
				// An unknown factory code gives an empty string.
				Assert.Equal("", CSysUtility.GetFactoryName(lsArea, "NONE"));
			}
			// Factory lists are always in English.
			Assert.Equal("F1=Factory F1|INDIA=Factory INDIA", Show(CSysUtility.GetFactoryList(lsArea)));
		}

		[Fact]
		public void RequestTypesAndOptionsAreLookedUpInBothLanguages()
		{
			string lsType = SaveRequestType();
			CBRequestType loOff = new CBRequestType();
			loOff.ReqCode = NewKey("T");
			// This second type is disabled, and GetReqTypeList leaves it out, as the zh-tw block
			// checks.
			loOff.Enabled = false;
			Assert.True(loOff.Save(null));
			using (new WebHost("zh-tw"))
			{
				Assert.Equal("需求", TextOf(CSysUtility.GetReqTypeList(), lsType));
				Assert.DoesNotContain(CSysUtility.GetReqTypeList(), i => i.Value == loOff.ReqCode);
				// Options are listed as code=description, with the description in the session
				// language.
				Assert.Equal("COLOR=顏色", Show(CSysUtility.GetOptionList(lsType)));
				Assert.Equal("顏色", CSysUtility.GetOptionDesc(lsType, "COLOR"));
			}
			using (new WebHost("en-us"))
			{
				Assert.Equal("Request", TextOf(CSysUtility.GetReqTypeList(), lsType));
				Assert.Equal("COLOR=Colour", Show(CSysUtility.GetOptionList(lsType)));
				Assert.Equal("Colour", CSysUtility.GetOptionDesc(lsType, "COLOR"));
			}
		}

		/// <summary>
		/// Two new device types D{id} "儀表{id}"/"Gauge {id}": the first a gauge, the second not.
		/// </summary>
		private static int SaveDeviceTypes()
		{
			// Next's upper bound is exclusive, so lnGauge is at most int.MaxValue - 2, and lnGauge
			// + 1 for the second type cannot overflow.
			int lnGauge = new Random().Next(100000, int.MaxValue - 1);
			foreach (int lnID in new[] { lnGauge, lnGauge + 1 })
			{
				CDeviceType loType = new CDeviceType();
				loType.DeviceTypeID = lnID;
				loType.DeviceCode = "D" + lnID;
				loType.DeviceTypeCName = "儀表" + lnID;
				loType.DeviceTypeEName = "Gauge " + lnID;
				// Only the first of the two types gets IsGaugeM set.
				loType.IsGaugeM = lnID == lnGauge;
				Assert.True(loType.Save(null));
			}
			return lnGauge;
		}

		[Fact]
		public void DeviceTypesAreListedInBothLanguages()
		{
			int lnGauge = SaveDeviceTypes();
			using (new WebHost("zh-tw"))
			{
				// GetDeviceType keys items by DeviceCode, while GetDeviceType2 keys them by the
				// DeviceTypeID written as text.
				Assert.Equal("儀表" + lnGauge, TextOf(CSysUtility.GetDeviceType(), "D" + lnGauge));
				Assert.Equal("儀表" + lnGauge, TextOf(CSysUtility.GetDeviceType2(), lnGauge.ToString()));
			}
			using (new WebHost("en-us"))
				Assert.Equal("Gauge " + lnGauge, TextOf(CSysUtility.GetDeviceType(), "D" + lnGauge));
			// GetAssertType returns the device types as rows carrying both DeviceTypeID and
			// DeviceCode.
			Assert.Single(CSysUtility.GetAssertType().Tables[0].Select("DeviceTypeID=" + lnGauge + " and DeviceCode='D" + lnGauge + "'"));
		}

		[Fact]
		public void DeviceTypesAreFilteredByShowMode()
		{
			int lnGauge = SaveDeviceTypes();
			using (new WebHost("en-us"))
			{
				// The "GaugeM" mode returns only types with IsGaugeM set, and an unrecognised mode
				// returns nothing.
				ListItem[] laGauges = CSysUtility.GetDeviceTypeByIsShow("GaugeM");
				Assert.Contains(laGauges, i => i.Value == "D" + lnGauge);
				Assert.DoesNotContain(laGauges, i => i.Value == "D" + (lnGauge + 1));
				Assert.Empty(CSysUtility.GetDeviceTypeByIsShow("Other"));
			}
		}

		[Fact]
		public void PeopleAndOptionTypesAreLookedUp()
		{
			string lsDept = NewKey("D");
			string lsEmp = NewKey("E");
			// status is passed as text. The employee stored with "false" is left out of
			// GetEmpItems, so the department gives one item.
			Insert("insert into Bemployee_VW (EmpNO, EmpName, EmpEName, DeptID, status) values (@p0, @p1, @p2, @p3, @p4)", lsEmp, "王小明", "Ming Wang", lsDept, "true");
			Insert("insert into Bemployee_VW (EmpNO, EmpName, EmpEName, DeptID, status) values (@p0, @p1, @p2, @p3, @p4)", lsEmp + "X", "離職", "Gone", lsDept, "false");
			string lsUser = NewKey("U");
			// The names end with a space and come back trimmed, in the session language.
			Insert("insert into AlarmUser_vw (UserID, CFirstName, EFirstName) values (@p0, @p1, @p2)", lsUser, "小明 ", "Ming ");
			string lsOptionType = NewKey("O");
			Insert("insert into BReqOptionType (Code, Name) values (@p0, @p1)", lsOptionType, " Public ");
			using (new WebHost("zh-tw"))
			{
				Assert.Equal(lsEmp + "=王小明", Show(CSysUtility.GetEmpItems(lsDept)));
				Assert.Equal("小明", TextOf(CSysUtility.GetAlarmUserId(), lsUser));
			}
			using (new WebHost("en-us"))
			{
				Assert.Equal(lsEmp + "=Ming Wang", Show(CSysUtility.GetEmpItems(lsDept)));
				Assert.Equal("Ming", TextOf(CSysUtility.GetAlarmUserId(), lsUser));
			}
			// GetALLOptionType trims the name too and needs no WebHost.
			Assert.Equal("Public", TextOf(CSysUtility.GetALLOptionType(), lsOptionType));
		}

		[Fact]
		public void ProjectsAreListedAndCheckedBySystem()
		{
			string lsSysType = NewKey("S");
			string lsCode = NewKey("P");
			CBProjectName loProject = new CBProjectName();
			loProject.SysType = lsSysType;
			loProject.Code = lsCode;
			loProject.CName = "專案";
			Assert.True(loProject.Save(null));
			// With a system type, the list holds only that type's project. The call without one
			// still includes it.
			Assert.Equal(lsCode + "=專案", Show(CSysUtility.GetProjectList(lsSysType)));
			Assert.Equal("專案", TextOf(CSysUtility.GetProjectList(), lsCode));
			// IsSysTypeMember checks whether a project code belongs to the system type.
			Assert.True(CSysUtility.IsSysTypeMember(lsSysType, lsCode));
			Assert.False(CSysUtility.IsSysTypeMember(lsSysType, "NONE"));
		}

		[Fact]
		public void InitialPasswordIsTheOptionItemOfTheUsersBU()
		{
			// The chain built here runs from employee lsEmp to department lsDept, from lsDept to
			// BU lsBU, and on to an option item coded lsBU under PASSWORD. The expected result is
			// that item's Chinese description.
			string lsBU = NewKey("B");
			string lsDept = NewKey("D");
			string lsEmp = NewKey("E");
			CPubBU loBU = new CPubBU();
			loBU.BUID = lsBU;
			loBU.BUName = "BU " + lsBU;
			Assert.True(loBU.Save(null));
			CPubBUDepartment loDept = new CPubBUDepartment();
			loDept.BUID = lsBU;
			loDept.DEPTNO = lsDept;
			Assert.True(loDept.Save(null));
			Insert("insert into Bemployee_VW (EmpNO, EmpName, EmpEName, DeptID) values (@p0, @p1, @p2, @p3)", lsEmp, "員工", "Staff", lsDept);
			string lsType = NewKey("T");
			CBReqOption loOption = new CBReqOption();
			loOption.TypeCode = lsType;
			loOption.OptionCode = "PASSWORD";
			loOption.BReqOptionItems = new CBReqOptionItems();
			loOption.BReqOptionItems.Add(RequestTypeTests.NewItem(lsBU, "Init#123", "1"));
			Assert.True(loOption.Save(null));

			Assert.Equal("Init#123", CSysUtility.GetInitalPassword(lsEmp, lsType, "PASSWORD"));
		}

		[Fact]
		public void NotesDateSpecialManagementAndCallersSqlAreRead()
		{
			string lsEmp = NewKey("E");
			// NotesAddDate returns the second row's CreaDate, the row with StatusID 1, as text in
			// the invariant-culture format. An employee with no rows gives an empty string.
			Insert("insert into ReqNotesDetail (EmpNo, DoType, StatusID, CreaDate) values (@p0, 'ADD', 0, @p1)", lsEmp, new DateTime(2023, 1, 2));
			Insert("insert into ReqNotesDetail (EmpNo, DoType, StatusID, CreaDate) values (@p0, 'ADD', 1, @p1)", lsEmp, new DateTime(2024, 5, 1, 10, 20, 30));
			Assert.Equal(new DateTime(2024, 5, 1, 10, 20, 30).ToString(System.Globalization.CultureInfo.InvariantCulture), CSysUtility.NotesAddDate(lsEmp));
			Assert.Equal("", CSysUtility.NotesAddDate(lsEmp + "X"));

			string lsDept = NewKey("D");
			BSpecialManagement loSpecial = new BSpecialManagement();
			loSpecial.DeptCode = lsDept;
			// The level code contains an apostrophe, and GetSpecialManagementItem still finds the
			// row by it.
			loSpecial.LevelCode = "L'1";
			loSpecial.LevelName = "經理";
			loSpecial.SpecialEmpNO = lsEmp;
			Assert.True(loSpecial.Save(null));
			// GetSpecialManagementItem takes the level code first and the department second.
			DataTable loRows = CSysUtility.GetSpecialManagementItem("L'1", lsDept).Tables[0];
			Assert.Equal(lsEmp, Assert.Single(loRows.Rows.Cast<DataRow>())["SpecialEmpNO"]);
			Assert.Empty(CSysUtility.GetSpecialManagementItem("L2", lsDept).Tables[0].Rows);

			// GetDataSetbySql runs whatever SQL the caller builds.
			DataSet loSet = CSysUtility.GetDataSetbySql("select LevelName from BSpecialManagement where DeptCode=" + CUtility.Quote(lsDept));
			Assert.Equal("經理", loSet.Tables[0].Rows[0][0]);
		}
		#endregion

		#region Config values and UDP notices
		[Fact]
		public void ConfigValuesAreReadAndSetForExistingAndNewCodes()
		{
			string lsCode = NewKey("C");
			CPubConfigValue loConfig = new CPubConfigValue();
			loConfig.ConfigCode = lsCode;
			loConfig.ConfigValue = "v1";
			loConfig.ConfigText = "文字";
			Assert.True(loConfig.Save(null));
			// ConfigValue and ConfigText are separate columns of the same config row.
			Assert.Equal("v1", CSysUtility.GetSingleConfigValue(lsCode));
			Assert.Equal("文字", CSysUtility.GetSingleConfigText(lsCode));

			// Setting a value leaves the row's ConfigText unchanged.
			CSysUtility.SetSingleConfigValue(lsCode, "v2");
			Assert.Equal("v2", CSysUtility.GetSingleConfigValue(lsCode));
			Assert.Equal("文字", CSysUtility.GetSingleConfigText(lsCode));

			string lsNew = NewKey("C");
			// An unknown code reads as an empty string. SetSingleConfigValue creates the row on
			// first use and updates it on the second.
			Assert.Equal("", CSysUtility.GetSingleConfigValue(lsNew));
			CSysUtility.SetSingleConfigValue(lsNew, "n1");
			Assert.Equal("n1", CSysUtility.GetSingleConfigValue(lsNew));
			CSysUtility.SetSingleConfigValue(lsNew, "n2");
			Assert.Equal("n2", CSysUtility.GetSingleConfigValue(lsNew));
		}

		private static string Target(UdpClient poListener)
		{
			// Each listener is bound to port 0, so the operating system picks a free port.
			// LocalEndPoint reports that port, which gives a host:port target on loopback.
			return "127.0.0.1:" + ((IPEndPoint)poListener.Client.LocalEndPoint).Port;
		}

		/// <summary>
		/// The next pnCount datagrams, joined by ",".
		/// </summary>
		private static string Receive(UdpClient poListener, int pnCount)
		{
			IPEndPoint loFrom = null;
			// The 5-second timeout makes Receive throw a socket exception when a datagram is
			// missing, instead of waiting for ever.
			poListener.Client.ReceiveTimeout = 5000;
			// Datagrams are read in arrival order and decoded as UTF-8, so the notices "0" and
			// "警報1" give "0,警報1".
			return string.Join(",", Enumerable.Range(0, pnCount).Select(i => Encoding.UTF8.GetString(poListener.Receive(ref loFrom))));
		}

		[Fact]
		public void NoticesReachEveryConfiguredTargetAndStopAtAnEntryWithoutPort()
		{
			using (UdpClient loA = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
			using (UdpClient loB = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
			using (UdpClient loC = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
			{
				// AlarmTakeIP lists loA and loB, separated and ended by ";", and the trailing
				// separator causes no error.
				CSysUtility.SetSingleConfigValue("AlarmTakeIP", Target(loA) + ";" + Target(loB) + ";");
				// ServerIP names one target, and UDPSendServer sends its text there.
				CSysUtility.SetSingleConfigValue("ServerIP", Target(loC));
				CSysUtility.SetSingleConfigValue("CenterTakeIP", Target(loB));
				CSysUtility loUtility = new CSysUtility();

				// Without an argument, each send method sends "0", as the received text shows.
				loUtility.UDPSendMsg();
				loUtility.UDPSendMsg("警報1");
				Assert.Equal("0,警報1", Receive(loA, 2));
				Assert.Equal("0,警報1", Receive(loB, 2));
				loUtility.UDPSendServer("restart");
				Assert.Equal("restart", Receive(loC, 1));
				// CenterTakeIP is loB, whose alarm notices were already read, so the next two
				// datagrams on loB are these.
				loUtility.UDPSendToCenter();
				loUtility.UDPSendToCenter("C1");
				Assert.Equal("0,C1", Receive(loB, 2));

				// "127.0.0.1" has no port: the send throws there and the targets after it get nothing.
				CSysUtility.SetSingleConfigValue("CenterTakeIP", Target(loA) + ";127.0.0.1;" + Target(loC));
				Assert.Throws<IndexOutOfRangeException>(() => loUtility.UDPSendToCenter("C2"));
				Assert.Equal("C2", Receive(loA, 1));
				// Available counts the bytes queued on loC without blocking, and zero shows that
				// nothing reached it.
				Assert.Equal(0, loC.Available);
			}
		}
		#endregion
	}
}
