/*
 * Takes a project row from save through load, name and PM look-ups, listing and delete.
 * SaveProject fills every column that the tests read back, including notes text that contains an
 * apostrophe and must load unchanged. Each test builds its own system type and codes, so the list
 * counts include only its own projects.
 */
using System;
using Xunit;
using static SystemBase.Tests.OrgData;

namespace SystemBase.Tests
{
	/// <summary>
	/// Project names (BProjectName procedures and the inline name/PM look-ups).
	/// </summary>
	public class ProjectNameTests
	{
		private static CBProjectName SaveProject(string psSysType, string psCode, string psCName)
		{
			CBProjectName loProject = new CBProjectName();
			loProject.SysType = psSysType;
			loProject.Code = psCode;
			loProject.CName = psCName;
			loProject.EName = "Project " + psCode;
			loProject.PM = "E0001";
			loProject.KeyUserNotes = "call d'Arcy";
			loProject.LastEditBy = "tester";
			Assert.True(loProject.Save(null));
			return loProject;
		}

		[Fact]
		public void ProjectIsSavedLoadedByCodeAndByIdEditedAndDeleted()
		{
			string lsCode = NewKey("P");
			SaveProject(NewKey("S"), lsCode, "專案一");

			CBProjectName loByCode = new CBProjectName();
			Assert.True(loByCode.Load(lsCode));
			Assert.Equal("專案一", loByCode.CName);
			Assert.Equal("call d'Arcy", loByCode.KeyUserNotes);
			// SaveProject sets no CreaDate, so a value within the last day shows that the save
			// fills it in.
			Assert.True(loByCode.CreaDate > DateTime.Now.AddDays(-1));
			CBProjectName loById = new CBProjectName();
			// Load takes either the Code or the ID that the first load read back, and both reach
			// the same row.
			Assert.True(loById.Load(loByCode.ID));
			Assert.Equal(lsCode, loById.Code);
			Assert.True(CBProjectName.Exists(lsCode));
			Assert.True(CBProjectName.GetCount() >= 1);

			loById.CName = "改名";
			Assert.True(loById.Save(null));
			Assert.Equal("改名", CBProjectName.GetProjectName(lsCode));
			Assert.Equal("E0001", CBProjectName.GetProjectPM(lsCode));
			// An unknown code gives an empty string from GetProjectName, not null.
			Assert.Equal("", CBProjectName.GetProjectName(NewKey("P")));

			loById.IsDeleted = true;
			Assert.True(loById.Save(null));
			Assert.False(CBProjectName.Exists(lsCode));
		}

		[Fact]
		public void ProjectsAreListedBySystemTypeAndWhereFilterAndDeletedBySystemType()
		{
			string lsSysType = NewKey("S");
			string lsCode1 = NewKey("P");
			string lsCode2 = NewKey("P");
			SaveProject(lsSysType, lsCode1, "甲 O'Neil");
			SaveProject(lsSysType, lsCode2, "乙");

			Assert.Equal(2, CBProjectName.LoadDetail(lsSysType).Count);
			Assert.NotNull(CBProjectName.LoadALL().Find(lsCode2));
			// LoadWhere takes raw SQL. The apostrophe inside the LIKE pattern is therefore doubled
			// by hand, and the next call shows that a leading "where" is accepted as well.
			CBProjectNames loWhere = CBProjectName.LoadWhere("SysType='" + lsSysType + "' and CName like '%O''Neil%'");
			Assert.Single(loWhere);
			Assert.Equal(lsCode1, loWhere[0].Code);
			Assert.Equal(2, CBProjectName.LoadWhere(" where SysType='" + lsSysType + "'").Count);

			// Delete removes one code. DeleteDetail then removes the rest of the system type,
			// which leaves LoadDetail empty.
			Assert.True(CBProjectName.Delete(null, lsCode1));
			Assert.Single(CBProjectName.LoadDetail(lsSysType));
			Assert.True(CBProjectName.DeleteDetail(null, lsSysType));
			Assert.Empty(CBProjectName.LoadDetail(lsSysType));
		}

		[Fact]
		public void EmptyCodeOnEditIsRefused()
		{
			CBProjectName loProject = new CBProjectName();
			// With IsNewAdded false, Save treats the entity as an edit and needs a Code. The
			// exception message names the entity class and the field.
			loProject.IsNewAdded = false;
			Exception loError = Assert.Throws<Exception>(() => loProject.Save(null));
			Assert.Equal("CBProjectNameEntity.Save:Code can not be empty.", loError.Message);
		}
	}
}
