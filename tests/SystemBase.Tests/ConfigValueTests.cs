using System;
using Xunit;

namespace SystemBase.Tests
{
	/// <summary>
	/// Config values (PubConfigValue): one SINGLE value or several MULTIPLE values per code.
	/// </summary>
	public class ConfigValueTests
	{
		private static CPubConfigValue SaveValue(string psCode, string psType, int pnSeqNo, string psValue)
		{
			CPubConfigValue loValue = new CPubConfigValue();
			loValue.ConfigCode = psCode;
			if (psType != null) loValue.Type = psType;
			loValue.SeqNo = pnSeqNo;
			loValue.ConfigValue = psValue;
			loValue.ConfigText = "text " + psValue;
			loValue.ConfigDesc = "說明";
			Assert.True(loValue.Save(null));
			return loValue;
		}

		[Fact]
		public void SingleValueIsSavedReadEditedAndDeletedByCode()
		{
			string lsCode = OrgData.NewKey("CFG");
			// Type is left at its default, SINGLE.
			SaveValue(lsCode, null, 0, "host:9000");

			Assert.Equal("host:9000", CPubConfigValue.GetConfigValue(lsCode));
			Assert.True(CPubConfigValue.ExistsConfig(lsCode));
			Assert.True(CPubConfigValue.ExistsSingleConfig(lsCode));
			Assert.False(CPubConfigValue.ExistsMultipleConfig(lsCode));

			CPubConfigValue loSingle = new CPubConfigValue();
			Assert.True(loSingle.LoadSingle(lsCode));
			Assert.Equal("SINGLE", loSingle.Type);
			Assert.Equal("說明", loSingle.ConfigDesc);
			// A new row saved without a RowGuid got one.
			Assert.Equal(36, loSingle.RowGuid.Length);
			CPubConfigValue loByRow = new CPubConfigValue();
			Assert.True(loByRow.Load(loSingle.RowGuid));
			Assert.Equal(lsCode, loByRow.ConfigCode);

			CPubConfigValue loByCode = new CPubConfigValue();
			Assert.True(loByCode.LoadbyCode(lsCode));
			loByCode.ConfigValue = "other:9001";
			Assert.True(loByCode.Save(null));
			Assert.Equal("other:9001", CPubConfigValue.GetConfigValue(lsCode));

			// Save of a loaded row marked deleted sends DELETE with its RowGuid.
			loByCode.IsDeleted = true;
			Assert.True(loByCode.Save(null));
			Assert.False(CPubConfigValue.ExistsConfig(lsCode));
			Assert.Equal("", CPubConfigValue.GetConfigValue(lsCode));
		}

		[Fact]
		public void MultipleValuesAreReadInOrderAndDeletedByRowThenByCode()
		{
			string lsCode = OrgData.NewKey("CFG");
			SaveValue(lsCode, "MULTIPLE", 2, "b");
			SaveValue(lsCode, "MULTIPLE", 1, "a");
			SaveValue(lsCode, "MULTIPLE", 3, "c");

			Assert.True(CPubConfigValue.ExistsMultipleConfig(lsCode));
			Assert.False(CPubConfigValue.ExistsSingleConfig(lsCode));
			CPubConfigValues loValues = CPubConfigValue.LoadMultiple(lsCode);
			Assert.Equal(3, loValues.Count);
			Assert.Equal("a", loValues[0].ConfigValue);
			Assert.Equal("c", loValues[2].ConfigValue);

			// Delete passes a RowGuid: only that row goes.
			Assert.True(CPubConfigValue.Delete(loValues[0].RowGuid, "tester"));
			Assert.True(CPubConfigValue.Delete(loValues[1].RowGuid, null));
			loValues = CPubConfigValue.LoadMultiple(lsCode);
			Assert.Single(loValues);
			Assert.Equal("c", loValues[0].ConfigValue);

			// So does Save of a loaded row marked deleted: the code's other row stays.
			SaveValue(lsCode, "MULTIPLE", 4, "d");
			loValues[0].IsDeleted = true;
			Assert.True(loValues[0].Save(null));
			loValues = CPubConfigValue.LoadMultiple(lsCode);
			Assert.Single(loValues);
			Assert.Equal("d", loValues[0].ConfigValue);

			Assert.True(CPubConfigValue.DeleteConfig(lsCode, null));
			Assert.False(CPubConfigValue.ExistsConfig(lsCode));
		}
	}
}
