/*
 * Exercises three entities that share one Save pattern: a new object saved once inserts, a loaded
 * object saved again edits, and the same Save with IsDeleted set removes the row. Static Exists,
 * GetCount, LoadAll, LoadPage and Delete read or remove rows by key. Device types are keyed by an
 * integer ID the test picks, notices by a RowGuid that Save fills in, and attachments by
 * UniqueFileName. Each test makes its own keys so runs do not collide, and the last test checks
 * the messages Save throws when the key is missing.
 */
using System;
using Xunit;
using static SystemBase.Tests.OrgData;

namespace SystemBase.Tests
{
	/// <summary>
	/// Device types, notices and attachments (their SelDel/NewEdt procedures).
	/// </summary>
	public class DeviceTypeNoticeAttachmentTests
	{
		[Fact]
		public void DeviceTypeIsSavedLoadedListedPagedRekeyedAndDeleted()
		{
			// The upper bound leaves room for lnID + 1, the new key used below: Next excludes
			// int.MaxValue - 10, so lnID + 1 is at most int.MaxValue - 10 and cannot overflow.
			int lnID = new Random().Next(1000000, int.MaxValue - 10);
			CDeviceType loType = new CDeviceType();
			loType.DeviceTypeID = lnID;
			loType.DeviceTypeCName = "溫度計";
			// The apostrophe in the name checks that such text is stored and read back intact.
			loType.DeviceTypeEName = "Thermo's meter";
			loType.DeviceCode = "TM";
			loType.Enabled = true;
			loType.IsListM = true;
			Assert.True(loType.Save(null));

			CDeviceType loLoaded = new CDeviceType();
			Assert.True(loLoaded.Load(lnID));
			Assert.Equal("Thermo's meter", loLoaded.DeviceTypeEName);
			Assert.True(loLoaded.Enabled);
			Assert.True(loLoaded.IsListM);
			Assert.False(loLoaded.IsGaugeM);
			Assert.True(loLoaded.CreateDate > DateTime.Now.AddDays(-1));
			Assert.True(CDeviceType.Exists(lnID));
			Assert.True(CDeviceType.GetCount() >= 1);
			Assert.NotNull(CDeviceType.LoadAll().Find(lnID));
			// Page 1 with a page size of 1 holds exactly one row, since the table has at least the
			// row just saved.
			Assert.Single(CDeviceType.LoadPage(1, 1));
			Assert.True(CDeviceType.LoadDeviceTypes().Tables[0].Rows.Count >= 1);

			// NewCode carries a changed key on EDIT.
			loLoaded.NewCode = lnID + 1;
			loLoaded.IsGaugeM = true;
			Assert.True(loLoaded.Save(null));
			// After the rekeying save the old ID is gone and the row loads under lnID + 1.
			Assert.False(CDeviceType.Exists(lnID));
			CDeviceType loRekeyed = new CDeviceType();
			Assert.True(loRekeyed.Load(lnID + 1));
			Assert.True(loRekeyed.IsGaugeM);

			loRekeyed.IsDeleted = true;
			Assert.True(loRekeyed.Save(null));
			Assert.False(CDeviceType.Exists(lnID + 1));
		}

		[Fact]
		public void NoticeWithoutRowGuidGetsOneAndIsLoadedEditedAndDeleted()
		{
			// NewKey makes the title unique, which lets the scan below pick out this notice; the
			// title also carries an apostrophe to round-trip.
			string lsTitle = NewKey("公告 O'Neil ");
			CNotice loNotice = new CNotice();
			loNotice.Title = lsTitle;
			loNotice.Content = "內容";
			loNotice.ValidDays = 7;
			loNotice.StatusID = true;
			loNotice.CreaEmp = "tester";
			Assert.True(loNotice.Save(null));

			CNotice loSaved = null;
			// The RowGuid is not known until Save assigns it, so the saved notice is found by its
			// title among all notices.
			foreach (CNotice loItem in CNotice.LoadAll())
				if (loItem.Title == lsTitle) loSaved = loItem;
			Assert.NotNull(loSaved);
			// 36 characters is the hyphenated GUID text form: 32 hex digits and 4 hyphens.
			Assert.Equal(36, loSaved.RowGuid.Length);
			Assert.True(loSaved.CreaDate > DateTime.Now.AddDays(-1));

			// The constructor that takes a RowGuid loads that notice.
			CNotice loLoaded = new CNotice(loSaved.RowGuid);
			Assert.Equal("內容", loLoaded.Content);
			Assert.Equal(7, loLoaded.ValidDays);
			Assert.True(loLoaded.StatusID);
			Assert.True(CNotice.Exists(loSaved.RowGuid));
			Assert.True(CNotice.GetCount() >= 1);
			Assert.Single(CNotice.LoadPage(1, 1));

			loLoaded.Content = "改了";
			loLoaded.StatusID = false;
			Assert.True(loLoaded.Save(null));
			CNotice loEdited = new CNotice();
			Assert.True(loEdited.Load(loSaved.RowGuid));
			Assert.Equal("改了", loEdited.Content);
			Assert.False(loEdited.StatusID);

			// Delete is given no caller's CDAL (null) and the RowGuid of the notice to remove.
			Assert.True(CNotice.Delete(null, loSaved.RowGuid));
			Assert.False(CNotice.Exists(loSaved.RowGuid));
		}

		[Fact]
		public void AttachmentsAreSavedListedByRequestAndTypeEditedAndDeleted()
		{
			string lsReqNO = NewKey("R");
			string lsFile1 = NewKey("f") + ".pdf";
			string lsFile2 = NewKey("f") + ".jpg";
			foreach (string lsFile in new string[] { lsFile1, lsFile2 })
			{
				CAttachment loNew = new CAttachment();
				loNew.ReqNO = lsReqNO;
				loNew.OriginalFileName = "原始 d'Or " + lsFile;
				loNew.UniqueFileName = lsFile;
				// The file type follows the extension, .pdf as DOC and .jpg as IMG, so the IMG
				// filter below returns one of the two rows.
				loNew.Type = lsFile.EndsWith(".pdf") ? "DOC" : "IMG";
				loNew.Valid = true;
				loNew.CreaBy = "tester";
				Assert.True(loNew.Save(null));
			}

			CAttachment loLoaded = new CAttachment();
			// Attachments are loaded and checked by UniqueFileName, their key.
			Assert.True(loLoaded.Load(lsFile1));
			Assert.Equal("原始 d'Or " + lsFile1, loLoaded.OriginalFileName);
			Assert.True(loLoaded.Valid);
			Assert.True(loLoaded.RecordID > 0);
			Assert.True(CAttachment.Exists(lsFile2));
			Assert.True(CAttachment.GetCount() >= 2);
			// LoadDetail lists a request's attachments and can narrow them by Type.
			Assert.Equal(2, CAttachment.LoadDetail(lsReqNO).Count);
			Assert.Single(CAttachment.LoadDetail(lsReqNO, "IMG"));
			Assert.Single(CAttachment.LoadPage(1, 1));
			Assert.NotNull(CAttachment.LoadAll().Find(lsFile2));

			loLoaded.Valid = false;
			Assert.True(loLoaded.Save(null));
			CAttachment loEdited = new CAttachment();
			loEdited.Load(lsFile1);
			Assert.False(loEdited.Valid);

			// One attachment goes through the entity's Save with IsDeleted, the other through
			// static Delete, so both paths are covered before the request is found empty.
			loEdited.IsDeleted = true;
			Assert.True(loEdited.Save(null));
			Assert.True(CAttachment.Delete(null, lsFile2));
			Assert.Empty(CAttachment.LoadDetail(lsReqNO));
		}

		[Fact]
		public void MissingKeysAreRefused()
		{
			// A device type is refused even as a new object when DeviceTypeID is unset.
			CDeviceType loType = new CDeviceType();
			Assert.Equal("CDeviceTypeEntity.Save:DeviceTypeID can not be empty.",
				Assert.Throws<Exception>(() => loType.Save(null)).Message);
			CNotice loNotice = new CNotice();
			// Marking the notice and the attachment as not new makes Save treat them as edits,
			// which need the key; a new notice would instead get a RowGuid, as the notice test
			// shows.
			loNotice.IsNewAdded = false;
			Assert.Equal("CNoticeEntity.Save:RowGuid can not be empty.",
				Assert.Throws<Exception>(() => loNotice.Save(null)).Message);
			CAttachment loAttachment = new CAttachment();
			loAttachment.IsNewAdded = false;
			Assert.Equal("CAttachmentEntity.Save:UniqueFileName can not be empty.",
				Assert.Throws<Exception>(() => loAttachment.Save(null)).Message);
		}
	}
}
