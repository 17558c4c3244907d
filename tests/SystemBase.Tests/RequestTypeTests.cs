/*
 * Covers a three-level tree in which a request type owns options and each option owns items.
 * SaveRequestType builds the whole tree in memory and writes it with a single Save on the type.
 * The tests then read it back through instance loads, static look-ups and DataSets, edit it
 * through an option's Save, and delete at option level and at type level, checking that the
 * children are removed with their parent.
 */
using System;
using System.Data;
using PelbeRiaDal;
using Xunit;

namespace SystemBase.Tests
{
	/// <summary>
	/// Request types with their options and option items (BRequestType, BReqOption,
	/// BReqOptionItem procedures, BReqOptionItem_vw and the inline look-ups).
	/// </summary>
	public class RequestTypeTests
	{
		/// <summary>
		/// Builds an unsaved item and sets no OptionID. These tests save an item only as part of an
		/// option's item list, and SysUtilityTests reuses this helper.
		/// </summary>
		internal static CBReqOptionItem NewItem(string psItemCode, string psCDesc, string psOrderBy)
		{
			CBReqOptionItem loItem = new CBReqOptionItem();
			loItem.ItemCode = psItemCode;
			loItem.ItemCDesc = psCDesc;
			loItem.ItemEDesc = "Item " + psItemCode;
			loItem.OrderBy = psOrderBy;
			return loItem;
		}

		/// <summary>
		/// One Save of a new request type holding a new option with two new items.
		/// </summary>
		private static string SaveRequestType()
		{
			// The option's TypeCode and the type's ReqCode both get lsCode, which ties the option
			// to the type it is saved with.
			string lsCode = OrgData.NewKey("T");
			CBReqOption loOption = new CBReqOption();
			loOption.TypeCode = lsCode;
			loOption.OptionCode = "COLOR";
			loOption.OptionCDesc = "顏色";
			loOption.OptionEDesc = "Colour";
			loOption.BReqOptionItems = new CBReqOptionItems();
			loOption.BReqOptionItems.Add(NewItem("I1", "項一", "2"));
			// Item I2 has a null OrderBy, which reads back as "0" in the check further down.
			loOption.BReqOptionItems.Add(NewItem("I2", "項二", null));

			CBRequestType loType = new CBRequestType();
			loType.ReqCode = lsCode;
			loType.ReqCDesc = "請購";
			loType.ReqEDesc = "Purchase";
			loType.ReqUrl = "/req.aspx?t=1";
			loType.LastEditBy = "tester";
			loType.BReqOptions = new CBReqOptions();
			loType.BReqOptions.Add(loOption);
			Assert.True(loType.Save(null));
			return lsCode;
		}

		[Fact]
		public void RequestTypeWithOptionAndItemsIsSavedInOneSaveAndLoaded()
		{
			string lsCode = SaveRequestType();

			CBRequestType loType = new CBRequestType(lsCode);
			Assert.Equal("請購", loType.ReqCDesc);
			// Enabled is never set here, yet the loaded type is enabled.
			Assert.True(loType.Enabled);
			Assert.True(loType.LoadBReqOption(lsCode));
			Assert.Single(loType.BReqOptions);
			CBReqOption loOption = loType.BReqOptions[0];
			// ReqDesc on the loaded option holds its type's Chinese description.
			Assert.Equal("請購", loOption.ReqDesc);

			// GetOptionID returns the key that the items hang on. An unknown option code gives 0
			// rather than an error.
			int lnOptionID = CBReqOption.GetOptionID(lsCode, "COLOR");
			Assert.Equal(loOption.OptionID, lnOptionID);
			Assert.Equal(0, CBReqOption.GetOptionID(lsCode, "NONE"));
			Assert.True(CBReqOption.Exists(lsCode, "COLOR"));

			Assert.True(loOption.LoadBReqOptionItem(lnOptionID));
			Assert.Equal(2, loOption.BReqOptionItems.Count);
			// Find matches on OptionID and ItemCode together.
			CBReqOptionItem loItem = loOption.BReqOptionItems.Find(lnOptionID, "I1");
			Assert.Equal("項一", loItem.ItemCDesc);
			Assert.Equal("2", loItem.OrderBy);
			// TypeDesc and OptionDesc hold the Chinese descriptions of the parent type and the
			// parent option.
			Assert.Equal("請購", loItem.TypeDesc);
			Assert.Equal("顏色", loItem.OptionDesc);
			Assert.Equal("0", loOption.BReqOptionItems.Find(lnOptionID, "I2").OrderBy);

			// The type has only one option, so the lookup by type and the lookup by type and
			// option both see the same two items.
			Assert.Equal(2, CBReqOptionItem.LoadDetail(lsCode, "COLOR").Count);
			Assert.Equal(2, CBReqOptionItem.LoadDetail(lsCode).Count);
			Assert.Equal(2, CBReqOptionItem.GetDataSet(lsCode).Tables[0].Rows.Count);
			Assert.Equal(2, CBReqOptionItem.GetDataSet(lsCode, "COLOR").Tables[0].Rows.Count);
			// GetOptionItemCode maps an item's Chinese description back to its code.
			Assert.Equal("I2", CBReqOptionItem.GetOptionItemCode(lsCode, "COLOR", "項二"));
			Assert.True(CBReqOptionItem.Exists(lnOptionID, "I2"));
			Assert.True(CBReqOptionItem.Exists(loItem.RowID));
			CBReqOptionItem loById = new CBReqOptionItem();
			Assert.True(loById.Load(loItem.RowID));
			Assert.Equal("I1", loById.ItemCode);
			// GetDetail returns one row for each option of the type; here there is one.
			Assert.Single(CBReqOption.GetDetail(lsCode).Tables[0].Rows);
		}

		[Fact]
		public void ReqUrlAndTableNamesAreLookedUp()
		{
			string lsCode = SaveRequestType();
			Assert.Equal("/req.aspx?t=1", CBRequestType.GetReqUrl(lsCode));
			// An unknown code gives an empty string.
			Assert.Equal("", CBRequestType.GetReqUrl("T-none"));

			CDAL loDAL = new CDAL();
			loDAL.CmdType = CmdType.Text;
			// GetToTableName returns one entry for each filled toTableName column, in column
			// order: ReqMain alone after the first update, then ReqMain and ReqDetail after the
			// second.
			loDAL.ExecNonQuery("update BRequestType set toTableName1='ReqMain' where ReqCode=" + CUtility.Quote(lsCode));
			Assert.Equal(new string[] { "ReqMain" }, CBRequestType.GetToTableName(lsCode));
			loDAL.ExecNonQuery("update BRequestType set toTableName2='ReqDetail' where ReqCode=" + CUtility.Quote(lsCode));
			loDAL.CloseConn();
			Assert.Equal(new string[] { "ReqMain", "ReqDetail" }, CBRequestType.GetToTableName(lsCode));
		}

		[Fact]
		public void EditingAnOptionChangesOneItemAndDeletesOnlyTheMarkedOne()
		{
			string lsCode = SaveRequestType();
			CBReqOption loOption = new CBReqOption();
			Assert.True(loOption.Load(lsCode, "COLOR"));
			// The items are loaded into the option, so its Save writes the edited item and drops
			// only the one marked IsDeleted.
			loOption.LoadBReqOptionItem(lsCode, "COLOR");
			loOption.OptionEDesc = "Color";
			loOption.BReqOptionItems.Find(loOption.OptionID, "I1").ItemEDesc = "First";
			loOption.BReqOptionItems.Find(loOption.OptionID, "I2").IsDeleted = true;
			Assert.True(loOption.Save(null));

			CBReqOptionItems loItems = CBReqOptionItem.LoadDetail(loOption.OptionID);
			Assert.Single(loItems);
			Assert.Equal("First", loItems[0].ItemEDesc);
			CBReqOption loAgain = new CBReqOption();
			Assert.True(loAgain.Load(loOption.OptionID));
			Assert.Equal("Color", loAgain.OptionEDesc);

			// The static Delete removes the remaining item by OptionID and item code.
			Assert.True(CBReqOptionItem.Delete(null, loOption.OptionID, "I1"));
			Assert.False(CBReqOptionItem.Exists(loOption.OptionID, "I1"));
		}

		[Fact]
		public void DeletingAnOptionOrARequestTypeTakesWhatHangsOnIt()
		{
			string lsCode = SaveRequestType();
			int lnOptionID = CBReqOption.GetOptionID(lsCode, "COLOR");
			// Deleting an option also removes its items. lnOptionID is read before the delete
			// because GetOptionID gives 0 once the option is gone.
			Assert.True(CBReqOption.Delete(null, lsCode, "COLOR"));
			Assert.False(CBReqOption.Exists(lsCode, "COLOR"));
			Assert.Empty(CBReqOptionItem.LoadDetail(lnOptionID));

			string lsCode2 = SaveRequestType();
			int lnOptionID2 = CBReqOption.GetOptionID(lsCode2, "COLOR");
			// Deleting the type takes its options and their items with it, so a lookup of the
			// option afterwards gives 0.
			Assert.True(CBRequestType.Delete(null, lsCode2));
			Assert.False(CBRequestType.Exists(lsCode2));
			Assert.Equal(0, CBReqOption.GetOptionID(lsCode2, "COLOR"));
			Assert.False(CBReqOptionItem.Exists(lnOptionID2, "I1"));
		}

		[Fact]
		public void EmptyKeysOnEditAreRefused()
		{
			CBRequestType loType = new CBRequestType();
			// Each kind of edit needs its own key: ReqCode for a type, TypeCode for an option and
			// OptionID for an item. Each message names the entity and the key.
			loType.IsNewAdded = false;
			Assert.Equal("CBRequestTypeEntity.Save:ReqCode can not be empty.",
				Assert.Throws<Exception>(() => loType.Save(null)).Message);
			CBReqOption loOption = new CBReqOption();
			loOption.IsNewAdded = false;
			Assert.Equal("CBReqOptionEntity.Save:TypeCode can not be empty.",
				Assert.Throws<Exception>(() => loOption.Save(null)).Message);
			CBReqOptionItem loItem = new CBReqOptionItem();
			loItem.IsNewAdded = false;
			Assert.Equal("CBReqOptionItemEntity.Save:OptionID can not be empty.",
				Assert.Throws<Exception>(() => loItem.Save(null)).Message);
		}
	}
}
