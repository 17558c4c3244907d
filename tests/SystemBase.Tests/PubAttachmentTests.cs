/*
 * Round-trips attachment rows kept under one reference number. SaveAttachment names each file with
 * a number from the ATTACHMENT_SEQNO counter, an underscore and the original name. The test then
 * finds rows by RefNo, by unique name and by RowID, deletes one by RowID and removes the rest by
 * RefNo.
 */
using System;
using PelbeRiaDal;
using Xunit;

namespace SystemBase.Tests
{
	/// <summary>
	/// Public attachments (PubAttachment) kept under a reference number, and the named counter
	/// that numbers uploaded files.
	/// </summary>
	public class PubAttachmentTests
	{
		private static CPubAttachment SaveAttachment(string psRefNo, string psFileName)
		{
			CPubAttachment loFile = new CPubAttachment();
			loFile.RefNo = psRefNo;
			loFile.ServerPath = "/nonexistent/";
			loFile.OriginalFileName = psFileName;
			// For example, a counter value of 41 and "b.txt" give "41_b.txt". The ordering check
			// below takes the text before the first underscore and compares it as a number.
			loFile.UniqueFileName = CUtility.GetSeqNo("ATTACHMENT_SEQNO") + "_" + psFileName;
			loFile.FileLength = 1234;
			loFile.FileType = "text/plain";
			loFile.CreateBy = "tester";
			Assert.True(loFile.Save(null));
			return loFile;
		}

		[Fact]
		public void AttachmentsAreSavedLoadedByRefNoAndDeleted()
		{
			string lsRefNo = OrgData.NewKey("R");
			CPubAttachment loFirst = SaveAttachment(lsRefNo, "報告.txt");
			CPubAttachment loSecond = SaveAttachment(lsRefNo, "b.txt");
			// The counter gives each upload its own number.
			Assert.True(int.Parse(loSecond.UniqueFileName.Split('_')[0]) > int.Parse(loFirst.UniqueFileName.Split('_')[0]));

			Assert.True(CPubAttachment.ExistsByRefNo(lsRefNo));
			CPubAttachments loFiles = CPubAttachment.LoadByRefNo(lsRefNo);
			Assert.Equal(2, loFiles.Count);
			Assert.Equal("報告.txt", loFiles[0].OriginalFileName);
			// FileLength reads back as a decimal, so the expected value is written as 1234m.
			Assert.Equal(1234m, loFiles[0].FileLength);

			CPubAttachment loByName = new CPubAttachment();
			Assert.True(CPubAttachment.Exists(loSecond.UniqueFileName));
			Assert.True(loByName.Load(loSecond.UniqueFileName));
			CPubAttachment loById = new CPubAttachment();
			// Exists and Load accept either the unique file name or the RowID.
			Assert.True(CPubAttachment.Exists(loByName.RowID));
			Assert.True(loById.Load(loByName.RowID));
			Assert.Equal("tester", loById.CreateBy);

			Assert.True(CPubAttachment.Delete(loByName.RowID, "tester"));
			Assert.False(CPubAttachment.Exists(loByName.RowID));
			// DeleteByRefNo returns nothing that is checked here; ExistsByRefNo then shows that
			// the first file is gone too.
			CPubAttachment.DeleteByRefNo(lsRefNo);
			Assert.False(CPubAttachment.ExistsByRefNo(lsRefNo));
		}
	}
}
