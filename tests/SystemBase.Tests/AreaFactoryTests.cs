/*
 * Exercises the CBArea and CBFactory entities against the shared database: an area is saved with
 * two factories, then read back by code, by row id and as counts, lists and pages, then edited and
 * deleted, either directly or through a deleted mark. A delete is also made inside a caller's
 * transaction that is then rolled back. Each test works on an area code from NewKey and takes that
 * code to be absent from the table until SaveArea stores it, so whole-table counts are only
 * checked against what this test added. Save, Load, Exists and Delete report success as true, and
 * a failed save surfaces as an exception whose message is prefixed with the entity's Save.
 */
using System;
using PelbeRiaDal;
using Xunit;
using static SystemBase.Tests.OrgData;

namespace SystemBase.Tests
{
	/// <summary>
	/// Areas with their factories (BArea/BFactory procedures), saved in one transaction.
	/// </summary>
	public class AreaFactoryTests
	{
		/// <summary>
		/// Builds an unsaved factory whose names derive from its code, so "F1" gives "廠F1" and
		/// "Factory F1"; it reaches the database only through the owning area's Save.
		/// </summary>
		private static CBFactory NewFactory(string psAreaCode, string psFactoryCode)
		{
			CBFactory loFactory = new CBFactory();
			loFactory.AreaCode = psAreaCode;
			loFactory.FactoryCode = psFactoryCode;
			loFactory.FactoryCName = "廠" + psFactoryCode;
			loFactory.FactoryEName = "Factory " + psFactoryCode;
			loFactory.LastEditBy = "tester";
			return loFactory;
		}

		/// <summary>
		/// The apostrophes in the English name and the note are read back unchanged by the first
		/// test, so this also checks that quotes survive the save. Save(null) passes no caller DAL;
		/// the rollback test passes one instead.
		/// </summary>
		private static CBArea SaveArea(string psAreaCode)
		{
			CBArea loArea = new CBArea();
			loArea.AreaCode = psAreaCode;
			loArea.AreaCName = "北區";
			loArea.AreaEName = "O'Brien North";
			loArea.Note = "it's a note";
			loArea.LastEditBy = "tester";
			loArea.BFactorys = new CBFactorys();
			loArea.BFactorys.Add(NewFactory(psAreaCode, "F1"));
			loArea.BFactorys.Add(NewFactory(psAreaCode, "F2"));
			Assert.True(loArea.Save(null));
			return loArea;
		}

		[Fact]
		public void AreaWithTwoFactoriesIsSavedAndLoadedByCodeAndById()
		{
			string lsCode = NewKey("A");
			// Five minutes of slack lets a database clock somewhat behind this machine's still
			// pass the LastEditDt check.
			DateTime ldBefore = DateTime.Now.AddMinutes(-5);
			SaveArea(lsCode);

			CBArea loByCode = new CBArea();
			Assert.True(loByCode.Load(lsCode));
			Assert.Equal("北區", loByCode.AreaCName);
			Assert.Equal("O'Brien North", loByCode.AreaEName);
			Assert.Equal("it's a note", loByCode.Note);
			// The unset LastEditDt is stored as the time of the save.
			Assert.True(loByCode.LastEditDt > ldBefore);
			Assert.False(loByCode.IsNewAdded);

			CBArea loById = new CBArea();
			// RowID is filled by the load by code, so this reloads the same row through the
			// integer overload.
			Assert.True(loById.Load(loByCode.RowID));
			Assert.Equal(lsCode, loById.AreaCode);

			// LoadBFactory fills BFactorys from the database; Find takes area and factory code and
			// gives null when absent.
			Assert.True(loById.LoadBFactory(lsCode));
			Assert.Equal(2, loById.BFactorys.Count);
			Assert.NotNull(loById.BFactorys.Find(lsCode, "F2"));
			Assert.Equal("廠F1", loById.BFactorys.Find(lsCode, "F1").FactoryCName);

			CBFactory loFactory = new CBFactory();
			Assert.True(loFactory.Load(lsCode, "F1"));
			CBFactory loFactoryById = new CBFactory();
			// Load(int) sends one data argument; the procedure's second one comes as NULL.
			Assert.True(loFactoryById.Load(loFactory.RowID));
			Assert.Equal("F1", loFactoryById.FactoryCode);
			// A code never saved makes Load return false rather than throw.
			Assert.False(new CBArea().Load(NewKey("A")));
		}

		[Fact]
		public void CountExistsPageAndListSeeTheSavedArea()
		{
			string lsCode = NewKey("A");
			SaveArea(lsCode);

			// Other tests' areas share the table, hence the lower bounds here and the use of this
			// count for paging.
			int lnCount = CBArea.GetCount();
			Assert.True(lnCount >= 1);
			Assert.True(CBArea.Exists(lsCode));
			Assert.False(CBArea.Exists(NewKey("A")));
			Assert.True(CBFactory.Exists(lsCode, "F1"));
			Assert.True(CBFactory.GetCount() >= 2);

			// The paging asserts read the first argument as the page number and the second as the
			// page size. With, say, 5 areas, page 1 of size 1 holds one row, page 1 of size 15
			// holds all 5, and page 6 of size 1 is past the end and empty.
			Assert.Single(CBArea.LoadPage(1, 1));
			Assert.Equal(lnCount, CBArea.LoadPage(1, lnCount + 10).Count);
			Assert.Empty(CBArea.LoadPage(lnCount + 1, 1));
			Assert.NotNull(CBArea.LoadAll().Find(lsCode));
			Assert.NotNull(CBFactory.LoadAll().Find(lsCode, "F2"));
			// CUtility.Quote turns the code into a SQL literal for the raw query.
			Assert.Single(CBArea.LoadBySql("select * from BArea where AreaCode=" + PelbeRiaDal.CUtility.Quote(lsCode)));
		}

		[Fact]
		public void EditChangesAreaAndFactoryAndDeletesOnlyTheMarkedFactory()
		{
			string lsCode = NewKey("A");
			SaveArea(lsCode);

			CBArea loArea = new CBArea();
			loArea.Load(lsCode);
			loArea.LoadBFactory(lsCode);
			loArea.AreaCName = "南區";
			loArea.BFactorys.Find(lsCode, "F1").FactoryEName = "Renamed";
			// Marking one child deleted and saving the parent removes that factory only, while
			// F1's rename is saved in the same call.
			loArea.BFactorys.Find(lsCode, "F2").IsDeleted = true;
			Assert.True(loArea.Save(null));

			CBArea loAgain = new CBArea();
			loAgain.Load(lsCode);
			Assert.Equal("南區", loAgain.AreaCName);
			CBFactorys loFactorys = CBFactory.LoadDetail(lsCode);
			Assert.Single(loFactorys);
			Assert.Equal("Renamed", loFactorys[0].FactoryEName);

			// The static Delete with a null DAL removes one factory by area and factory code and
			// leaves the area in place.
			Assert.True(CBFactory.Delete(null, lsCode, "F1"));
			Assert.False(CBFactory.Exists(lsCode, "F1"));
			Assert.True(CBArea.Exists(lsCode));
		}

		[Fact]
		public void DeletingAnAreaTakesItsFactories()
		{
			string lsCode = NewKey("A");
			SaveArea(lsCode);
			// Deleting by code removes the factories too; the second half checks that saving an
			// area marked IsDeleted does the same.
			Assert.True(CBArea.Delete(null, lsCode));
			Assert.False(CBArea.Exists(lsCode));
			Assert.Empty(CBFactory.LoadDetail(lsCode));

			string lsCode2 = NewKey("A");
			SaveArea(lsCode2);
			CBArea loArea = new CBArea();
			loArea.Load(lsCode2);
			loArea.IsDeleted = true;
			Assert.True(loArea.Save(null));
			Assert.False(CBArea.Exists(lsCode2));
			Assert.False(CBFactory.Exists(lsCode2, "F1"));
		}

		[Fact]
		public void DeleteOnACallersDalIsUndoneByItsRollback()
		{
			string lsCode = NewKey("A");
			SaveArea(lsCode);
			// Delete joins the transaction of the DAL it is given, so rolling that back restores
			// both the area and its factories. CloseConn sits in finally so the connection is
			// closed even when an assert inside fails.
			CDAL loDAL = new CDAL();
			try
			{
				loDAL.BeginTrans();
				Assert.True(CBArea.Delete(loDAL, lsCode));
				loDAL.RollbackTrans();
			}
			finally
			{
				loDAL.CloseConn();
			}
			Assert.True(CBArea.Exists(lsCode));
			Assert.True(CBFactory.Exists(lsCode, "F1"));
		}

		[Fact]
		public void EmptyCodeOnEditIsRefused()
		{
			CBArea loArea = new CBArea();
			// IsNewAdded false makes Save treat the entity as an edit, which needs an AreaCode
			// that a fresh entity lacks; the message names the entity class and Save.
			loArea.IsNewAdded = false;
			Exception loError = Assert.Throws<Exception>(() => loArea.Save(null));
			Assert.Equal("CBAreaEntity.Save:AreaCode can not be empty.", loError.Message);

			CBFactory loFactory = new CBFactory();
			loFactory.IsNewAdded = false;
			loError = Assert.Throws<Exception>(() => loFactory.Save(null));
			Assert.Equal("CBFactoryEntity.Save:AreaCode can not be empty.", loError.Message);
		}

		[Fact]
		public void FailingFactoryRollsBackTheAreaAndTheErrorReachesTheCaller()
		{
			string lsCode = NewKey("A");
			CBArea loArea = new CBArea();
			loArea.AreaCode = lsCode;
			loArea.BFactorys = new CBFactorys();
			loArea.BFactorys.Add(NewFactory(lsCode, "F1"));
			// The same factory key twice makes the second factory's insert fail; the message nests
			// the area's and the factory's Save prefixes before the database text containing
			// "Duplicate", and neither the area nor F1 is kept.
			loArea.BFactorys.Add(NewFactory(lsCode, "F1"));

			Exception loError = Assert.Throws<Exception>(() => loArea.Save(null));
			Assert.StartsWith("CBAreaEntity.Save:CBFactoryEntity.Save:", loError.Message);
			Assert.Contains("Duplicate", loError.Message);
			Assert.False(CBArea.Exists(lsCode));
			Assert.False(CBFactory.Exists(lsCode, "F1"));
		}
	}
}
