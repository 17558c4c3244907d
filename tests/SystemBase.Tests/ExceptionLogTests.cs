using System;
using Xunit;

namespace SystemBase.Tests
{
	/// <summary>
	/// The exception log (PubExceptionLog) as CSysUtility writes it and CPubExceptionLog reads it.
	/// </summary>
	public class ExceptionLogTests
	{
		private static CPubExceptionLogs LoadByClass(string psClass)
		{
			return CPubExceptionLog.LoadBySql("select * from PubExceptionLog where Class='" + psClass + "'");
		}

		[Fact]
		public void WrittenLogIsReadBackPagedAndDeleted()
		{
			string lsClass = OrgData.NewKey("Class");
			int lnCount = CPubExceptionLog.GetCount();
			// The database numbers the new row (SeqNO is 0 on NEW).
			CSysUtility.ExceptionLogWriteDB(lsClass, "ERROR", "it's broken: 無法連線", "tester");
			CSysUtility.ExceptionLogWriteDB(lsClass, "WARN", "second", "tester");

			CPubExceptionLogs loLogs = LoadByClass(lsClass);
			Assert.Equal(2, loLogs.Count);
			Assert.Equal(lnCount + 2, CPubExceptionLog.GetCount());
			int lnSeqNO = loLogs[0].SeqNO;
			Assert.True(loLogs[1].SeqNO > lnSeqNO);

			CPubExceptionLog loLog = new CPubExceptionLog();
			Assert.True(CPubExceptionLog.Exists(lnSeqNO));
			Assert.True(loLog.Load(lnSeqNO));
			Assert.Equal("it's broken: 無法連線", loLog.Exception);
			Assert.Equal("ERROR", loLog.Type);
			Assert.Equal("tester", loLog.CreateUser);
			Assert.True(Math.Abs((DateTime.Now - loLog.CreateTime).TotalMinutes) < 5);

			// Pages are 1-based and in SeqNO order: the last page ends with the newest row.
			int lnTotal = CPubExceptionLog.GetCount();
			CPubExceptionLogs loLast = CPubExceptionLog.LoadPage(lnTotal, 1);
			Assert.Single(loLast);
			Assert.Equal(loLogs[1].SeqNO, loLast[0].SeqNO);
			Assert.Equal(2, CPubExceptionLog.LoadPage(1, 2).Count);

			Assert.True(CPubExceptionLog.Delete(null, lnSeqNO));
			Assert.False(CPubExceptionLog.Exists(lnSeqNO));
			// The entity's own Save deletes by SeqNO.
			loLogs[1].IsDeleted = true;
			Assert.True(loLogs[1].Save(null));
			Assert.Empty(LoadByClass(lsClass));
		}
	}
}
