/*
 * Tests the document entity: Save inserts or updates a row with binary content, the constructor
 * and Load methods read it with or without that content, and static methods list documents by
 * request, move them to another request and delete them by row or by request. SaveDocument builds
 * each row with a fresh RowID and can save it on a caller's CDAL, which the transaction test uses
 * to commit one insert and roll back another.
 */
using System;
using PelbeRiaDal;
using Xunit;

namespace SystemBase.Tests
{
	/// <summary>
	/// Documents: insert and update through CBDocumentEntity's own parameterised SQL, the rest
	/// through BDocumentSelDel_sp.
	/// </summary>
	public class DocumentTests
	{
		/// <summary>
		/// Saves a document under a new RowID; poDAL is handed to Save, and stays null when the
		/// test runs no transaction of its own.
		/// </summary>
		private static CBDocument SaveDocument(string psReqNO, byte[] paContent, CDAL poDAL = null)
		{
			CBDocument loDoc = new CBDocument();
			loDoc.RowID = Guid.NewGuid().ToString();
			loDoc.ReqNO = psReqNO;
			loDoc.FileName = "報告 O'Hara.txt";
			loDoc.FileType = "text/plain";
			loDoc.FileLength = paContent.Length;
			loDoc.FileContent = paContent;
			loDoc.ExpandName = ".txt";
			loDoc.CreateBy = "tester";
			// A fixed CreateDt lets the reload compare it exactly.
			loDoc.CreateDt = new DateTime(2024, 5, 1, 10, 20, 0);
			Assert.True(loDoc.Save(poDAL));
			return loDoc;
		}

		private static string NewReqNO()
		{
			// An 11-character request number: "R" followed by the first 10 of the GUID's 32 hex
			// digits.
			return "R" + Guid.NewGuid().ToString("N").Substring(0, 10);
		}

		[Fact]
		public void DocumentIsSavedLoadedWithAndWithoutContentEditedAndDeleted()
		{
			// A few bytes across the full 0 to 255 range check that the content round-trips byte
			// for byte.
			byte[] laContent = new byte[] { 0, 1, 2, 0x27, 255 };
			string lsRowID = SaveDocument(NewReqNO(), laContent).RowID;

			// Passing true loads FileContent as well; LoadNOContent below reads the same row
			// without it, leaving FileContent null.
			CBDocument loWith = new CBDocument(lsRowID, true);
			Assert.Equal(laContent, loWith.FileContent);
			Assert.Equal("報告 O'Hara.txt", loWith.FileName);
			Assert.Equal(5, loWith.FileLength);
			Assert.Equal(new DateTime(2024, 5, 1, 10, 20, 0), loWith.CreateDt);

			CBDocument loWithout = new CBDocument();
			Assert.True(loWithout.LoadNOContent(lsRowID));
			Assert.Null(loWithout.FileContent);
			Assert.Equal(".txt", loWithout.ExpandName);

			loWith.FileName = "new.bin";
			loWith.FileType = "application/bin";
			// Content and FileLength change together so the stored length still matches the two
			// bytes.
			loWith.FileContent = new byte[] { 9, 8 };
			loWith.FileLength = 2;
			Assert.True(loWith.Save(null));
			CBDocument loEdited = new CBDocument();
			Assert.True(loEdited.LoadWithContent(lsRowID));
			Assert.Equal("new.bin", loEdited.FileName);
			Assert.Equal("application/bin", loEdited.FileType);
			Assert.Equal(new byte[] { 9, 8 }, loEdited.FileContent);

			loEdited.IsDeleted = true;
			Assert.True(loEdited.Save(null));
			Assert.False(CBDocument.Exists(lsRowID));
			// After deletion LoadWithContent finds nothing and returns false.
			Assert.False(new CBDocument().LoadWithContent(lsRowID));
		}

		[Fact]
		public void DocumentsSavedOnACallersDalFollowItsTransaction()
		{
			CDAL loDAL = new CDAL();
			try
			{
				// Both inserts run on one CDAL: the first is committed and the second rolled back,
				// so only the first is found afterwards.
				loDAL.BeginTrans();
				string lsKept = SaveDocument(NewReqNO(), new byte[] { 1 }, loDAL).RowID;
				loDAL.CommitTrans();
				loDAL.BeginTrans();
				string lsUndone = SaveDocument(NewReqNO(), new byte[] { 2 }, loDAL).RowID;
				loDAL.RollbackTrans();
				Assert.True(CBDocument.Exists(lsKept));
				Assert.False(CBDocument.Exists(lsUndone));
			}
			finally
			{
				// The connection is closed whether or not an assertion fails.
				loDAL.CloseConn();
			}
		}

		[Fact]
		public void DocumentsAreListedByRequestMovedToAnotherAndDeleted()
		{
			string lsReqNO = NewReqNO();
			string lsOther = NewReqNO();
			CBDocument loFirst = SaveDocument(lsReqNO, new byte[] { 1 });
			SaveDocument(lsReqNO, new byte[] { 2 });

			CBDocuments loDocs = CBDocument.LoadDetail(lsReqNO);
			Assert.Equal(2, loDocs.Count);
			Assert.True(CBDocument.GetCount() >= 2);
			Assert.True(CBDocument.Exists(loFirst.RowID));
			Assert.Single(CBDocument.LoadPage(1, 1));
			Assert.NotNull(CBDocument.LoadAll().Find(loFirst.RowID));

			// UpdateReqNO moves the listed documents to lsOther, and returns false when the list
			// is empty.
			Assert.True(CBDocument.UpdateReqNO(null, lsOther, loDocs));
			Assert.Empty(CBDocument.LoadDetail(lsReqNO));
			Assert.Equal(2, CBDocument.LoadDetail(lsOther).Count);
			Assert.False(CBDocument.UpdateReqNO(null, lsReqNO, new CBDocuments()));

			// Delete removes one document by RowID; DeleteDetail removes what is left under the
			// request number.
			Assert.True(CBDocument.Delete(null, loFirst.RowID));
			Assert.Single(CBDocument.LoadDetail(lsOther));
			Assert.True(CBDocument.DeleteDetail(null, lsOther));
			Assert.Empty(CBDocument.LoadDetail(lsOther));
		}

		[Fact]
		public void EmptyRowIDOnEditIsRefused()
		{
			CBDocument loDoc = new CBDocument();
			loDoc.RowID = "";
			loDoc.IsNewAdded = false;
			Exception loError = Assert.Throws<Exception>(() => loDoc.Save(null));
			Assert.Equal("CBDocumentEntity.Save:RowID can not be empty.", loError.Message);
		}
	}
}
