/*
 * Checks two sets of rows through their entity classes: special-management entries keyed by
 * department and level, and SMS control entries keyed by a sequence number and also found by
 * validation code. Each set is saved, loaded by every key, counted, paged, listed, edited and
 * deleted. A final test shows that an edit whose key is empty is refused.
 */
using System;
using WebBLL;
using Xunit;
using static SystemBase.Tests.OrgData;

namespace SystemBase.Tests
{
	/// <summary>
	/// Special management (usp_BSpecialManagement*) and the SMS control list (SMSControlList*).
	/// </summary>
	public class SpecialManagementSmsTests
	{
		/// <summary>
		/// Saves one entry. Several entries may share a department and level, as the first test
		/// saves E1 and E2 under L1, and the employee name contains an apostrophe that must come
		/// back unchanged.
		/// </summary>
		private static void SaveSpecial(string psDeptCode, string psLevelCode, string psEmpNO)
		{
			BSpecialManagement loNew = new BSpecialManagement();
			loNew.DeptCode = psDeptCode;
			loNew.LevelCode = psLevelCode;
			loNew.LevelName = "經理";
			loNew.SpecialEmpNO = psEmpNO;
			loNew.SpecialEmpName = "王 O'Hara";
			loNew.CreateBy = "tester";
			Assert.True(loNew.Save(null));
		}

		[Fact]
		public void SpecialManagementIsLoadedByDepartmentAndLevelByRowIdAndLoadby()
		{
			string lsDept = NewKey("D");
			SaveSpecial(lsDept, "L1", "E1");
			SaveSpecial(lsDept, "L1", "E2");
			SaveSpecial(lsDept, "L2", "E3");

			BSpecialManagement loByKey = new BSpecialManagement();
			// With two entries under L1, this load fills the entity from one of them. The RowID
			// load after it must then give the same employee.
			Assert.True(loByKey.Load(lsDept, "L1"));
			Assert.Equal("王 O'Hara", loByKey.SpecialEmpName);
			Assert.True(loByKey.CreateDt > DateTime.Now.AddDays(-1));
			BSpecialManagement loByRow = new BSpecialManagement();
			Assert.True(loByRow.Load(loByKey.RowID));
			Assert.Equal(loByKey.SpecialEmpNO, loByRow.SpecialEmpNO);
			// Loadby returns every entry for the pair, here the two saved under L1.
			Assert.Equal(2, BSpecialManagement.Loadby(lsDept, "L1").Count);
			Assert.True(BSpecialManagement.Exists(lsDept, "L2"));
			Assert.True(BSpecialManagement.GetCount() >= 3);
			// LoadPage(1, 1) returns one row even though at least three exist.
			Assert.Single(BSpecialManagement.LoadPage(1, 1));
			Assert.NotNull(BSpecialManagement.LoadAll().Find(lsDept, "L2"));
		}

		[Fact]
		public void SpecialManagementIsEditedAndDeletedByKeyAndByRowId()
		{
			string lsDept = NewKey("D");
			SaveSpecial(lsDept, "L1", "E1");
			SaveSpecial(lsDept, "L2", "E2");
			SaveSpecial(lsDept, "L3", "E3");

			BSpecialManagement loEdit = new BSpecialManagement();
			// Load's result is not checked here. The RowID load and the name check that follow
			// show that it found the row.
			loEdit.Load(lsDept, "L1");
			loEdit.SpecialEmpName = "李四";
			Assert.True(loEdit.Save(null));
			BSpecialManagement loEdited = new BSpecialManagement();
			loEdited.Load(loEdit.RowID);
			Assert.Equal("李四", loEdited.SpecialEmpName);

			// Deleting through Save removes that level only.
			loEdited.IsDeleted = true;
			Assert.True(loEdited.Save(null));
			Assert.False(BSpecialManagement.Exists(lsDept, "L1"));
			Assert.True(BSpecialManagement.Exists(lsDept, "L2"));

			// The static Delete by department and level removes L2. The L3 entry is then removed
			// by the RowID that a key load read.
			Assert.True(BSpecialManagement.Delete(null, lsDept, "L2"));
			BSpecialManagement loLast = new BSpecialManagement();
			loLast.Load(lsDept, "L3");
			Assert.True(BSpecialManagement.Delete(null, loLast.RowID));
			Assert.Empty(BSpecialManagement.Loadby(lsDept, "L3"));
		}

		[Fact]
		public void SmsControlEntryIsLoadedBySequenceAndValidationCodeEditedAndDeleted()
		{
			string lsValid = NewKey("V");
			CSMSControlList loNew = new CSMSControlList();
			// The SMS text contains Chinese characters and an apostrophe, and the load below
			// expects it back unchanged.
			loNew.SMSTxt = "驗證碼 it's " + lsValid;
			loNew.ValidCode = lsValid;
			loNew.PhoneNum = "0912345678";
			Assert.True(loNew.Save(null));

			CSMSControlList loByCode = new CSMSControlList();
			// Load takes the validation code here and the SeqNO in the next load, and both reach
			// the same entry.
			Assert.True(loByCode.Load(lsValid));
			Assert.Equal("驗證碼 it's " + lsValid, loByCode.SMSTxt);
			Assert.True(loByCode.CreateDate > DateTime.Now.AddDays(-1));
			CSMSControlList loBySeq = new CSMSControlList();
			Assert.True(loBySeq.Load(loByCode.SeqNO));
			Assert.Equal("0912345678", loBySeq.PhoneNum);
			Assert.True(CSMSControlList.Exists(loByCode.SeqNO));
			Assert.True(CSMSControlList.GetCount() >= 1);
			Assert.Single(CSMSControlList.LoadPage(1, 1));
			Assert.NotNull(CSMSControlList.LoadAll().Find(loByCode.SeqNO));

			loBySeq.PhoneNum = "0987654321";
			Assert.True(loBySeq.Save(null));
			CSMSControlList loEdited = new CSMSControlList();
			loEdited.Load(loByCode.SeqNO);
			Assert.Equal("0987654321", loEdited.PhoneNum);

			loEdited.IsDeleted = true;
			Assert.True(loEdited.Save(null));
			Assert.False(CSMSControlList.Exists(loByCode.SeqNO));
			// After the delete, a load by validation code finds nothing either.
			Assert.False(new CSMSControlList().Load(lsValid));
		}

		[Fact]
		public void MissingKeysAreRefused()
		{
			BSpecialManagement loSpecial = new BSpecialManagement();
			// An edit needs DeptCode for special management and SeqNO for an SMS entry, and each
			// message names the entity and the key.
			loSpecial.IsNewAdded = false;
			Assert.Equal("BSpecialManagementEntity.Save:DeptCode can not be empty.",
				Assert.Throws<Exception>(() => loSpecial.Save(null)).Message);
			CSMSControlList loSms = new CSMSControlList();
			loSms.IsNewAdded = false;
			Assert.Equal("CSMSControlListEntity.Save:SeqNO can not be empty.",
				Assert.Throws<Exception>(() => loSms.Save(null)).Message);
		}
	}
}
