namespace SystemBase
{
	using System;
	using System.Data;
	using PelbeRiaDal;

	/// <summary>
	/// Purpose  :SystemMenu
	/// </summary>
	[Serializable]
	public class CSystemMenu: CSystemMenuEntity
	{
		#region "Class"
		public static readonly  string  ClassName = "CSystemMenu";
		#endregion
		#region "Methods"

		 #region "Constructors"
		public CSystemMenu()
		{}
		#endregion  //"Constructors"

		#region "Load, GetCount, Exists"

		
		public static int GetCount()
		{
			int iCount = 0;
			CDAL oDALC = null;
			try
			{
				oDALC = new CDAL();
				oDALC.CmdType = CmdType.StoredProcedure;
				iCount = oDALC.ExecInt("SystemMenuSelDel_sp", "'zh-tw'", "'COUNT'");
			}
			catch ( Exception e )
			{
				throw new  Exception(CSystemMenu.ClassName + ".GetCount:Error occurred.-->" + e.Message);
			}
			finally
			{
				oDALC.CloseConn();
			}
			return iCount;
		}
		
		public static bool Exists(int pnSeqNO)
		{
			bool bExists = false;
			CDAL oDALE = null;
			try
			{
				oDALE = new CDAL();
				oDALE.CmdType = CmdType.StoredProcedure;
				bExists = oDALE.ExecBoolean("SystemMenuSelDel_sp", "'zh-tw'", "'EXISTS'", pnSeqNO);
			}
			catch(Exception e)
			{
				throw new Exception(CSystemMenu.ClassName + ".Exists:Error occurred.-->" + e.Message);
			}
			finally
			{
				oDALE.CloseConn();
			}
			return bExists;
		}
		
		public bool Load(int pnSeqNO)
		{
			IDataReader oRdLOne = null;
			CDAL oDALL = null;
			bool bExists = false;
			try
			{
				oDALL = new CDAL();
				oDALL.CmdType = CmdType.StoredProcedure;
				oRdLOne = oDALL.ExecReader("SystemMenuSelDel_sp", "'zh-tw'", "'ONE'", pnSeqNO);
				if(oRdLOne.Read())
				{
					DataFromSource(oRdLOne);
					bExists = true;
				}
				else
					bExists = false;
			}
			catch ( Exception e )
			{
				throw new Exception(CSystemMenu.ClassName + ".Load:Error occurred.-->"  + e.Message);
			}
			finally
			{
				if(oRdLOne != null)
				{
					if(!oRdLOne.IsClosed)
						oRdLOne.Close();
					oRdLOne.Dispose();
				}
				oDALL.CloseConn();
			}
			return bExists;
		}
        #region "Paging"
		public static CSystemMenus LoadPage(int pnPageIndex, int pnPageSize)
		{
			CSystemMenu oCSystemMenu;
			CSystemMenus oCSystemMenuColl = null;
			IDataReader oRdLPage = null;
			CDAL oDALLP = null;
			try
			{
				oCSystemMenuColl = new CSystemMenus();
				oDALLP = new CDAL();
				oDALLP.CmdType = CmdType.StoredProcedure;
				oRdLPage = oDALLP.ExecReader("SystemMenuSelDel_sp", "'zh-tw'", "'PAGE'", pnPageIndex, pnPageSize);
				while(oRdLPage.Read())
				{
					oCSystemMenu = new CSystemMenu();
					oCSystemMenu.DataFromSource(oRdLPage);
					oCSystemMenuColl.Add(oCSystemMenu);
					oCSystemMenu = null;
				}
			}
			catch(Exception e)
			{
				throw new Exception(CSystemMenu.ClassName + ".LoadPage:" + e.Message);
			}
			finally
			{
				if(oRdLPage != null)
				{
					if(!oRdLPage.IsClosed)
						oRdLPage.Close();
					oRdLPage.Dispose();
				}
				oDALLP.CloseConn();
			}
			return oCSystemMenuColl;
		}
		#endregion

		#region "LoadBySql, LoadAll, LoadDetail"
		
		
		public static CSystemMenus LoadBySql(string psSql)
		{
			CSystemMenu oCSystemMenu;
			CSystemMenus oCSystemMenuColl = null;
			IDataReader oRdAll = null;
			CDAL oDALAll = null;
			try
			{
				oCSystemMenuColl = new CSystemMenus();
				oDALAll = new CDAL();
				oDALAll.CmdType = CmdType.Text;
				oRdAll = oDALAll.ExecReader(psSql);
				while(oRdAll.Read())
				{
					oCSystemMenu = new CSystemMenu();
					oCSystemMenu.DataFromSource(oRdAll);
					oCSystemMenuColl.Add(oCSystemMenu);
					oCSystemMenu = null;
				}
			}
			catch(Exception e)
			{
				throw new Exception(CSystemMenu.ClassName + ".LoadBySql:" + e.Message);
			}
			finally
			{
				if(oRdAll != null)
				{
					if(!oRdAll.IsClosed)
						oRdAll.Close();
					oRdAll.Dispose();
				}
				oDALAll.CloseConn();
			}
			return oCSystemMenuColl;
		}
		//LoadAll
		public static CSystemMenus LoadAll()
		{
			CSystemMenu oCSystemMenu;
			CSystemMenus oCSystemMenuColl = null;
			IDataReader oRdAll = null;
			CDAL oDALAll = null;
			try
			{
				oCSystemMenuColl = new CSystemMenus();
				oDALAll = new CDAL();
				oDALAll.CmdType = CmdType.StoredProcedure;
				oRdAll = oDALAll.ExecReader("SystemMenuSelDel_sp", "'zh-tw'", "'ALL'");
				while(oRdAll.Read())
				{
					oCSystemMenu = new CSystemMenu();
					oCSystemMenu.DataFromSource(oRdAll);
					oCSystemMenuColl.Add(oCSystemMenu);
					oCSystemMenu = null;
				}
			}
			catch(Exception e)
			{
				throw new Exception(CSystemMenu.ClassName + ".LoadAll:" + e.Message);
			}
			finally
			{
				if(oRdAll != null)
				{
					if(!oRdAll.IsClosed)
						oRdAll.Close();
					oRdAll.Dispose();
				}
				oDALAll.CloseConn();
			}
			return oCSystemMenuColl;
		}
		#endregion //"LoadBySql, LoadAll"

		#endregion //"LoadDetail, LoadAll, Exists"

		#region "Insert, Update, Delete"

		
		public static bool Delete(CDAL poDAL, int pnSeqNO)
		{
			bool bDeleted = true;
			CDAL oDALD;
			if(poDAL == null)
			{
				oDALD = new CDAL();
			}
			else
				oDALD = poDAL;
			try
			{
				oDALD.CmdType = CmdType.StoredProcedure;
				oDALD.ExecNonQuery("SystemMenuSelDel_sp", "'zh-tw'", "'DELETE'", pnSeqNO);
			}
			catch ( Exception e )
			{
				throw new Exception(CSystemMenu.ClassName+ ".Delete:Error occurred.-->"  + e.Message);
			}
			finally
			{
				if(poDAL == null)
				{
					oDALD.CloseConn();
				}
			}
			return bDeleted;
		}
		#endregion
		#endregion  //"Methods"

		public static DataSet GetMenuByLevel(int LevelNum)
		{

			CDAL oDAL = null;
			DataSet oDS;
			try
			{
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				oDS = oDAL.GetDataSet("SystemMenuSelDel_sp" , "'zh-tw'" , "'LEVEL'" , LevelNum);
			}
			catch(Exception e)
			{
				throw new Exception(CSystemMenu.ClassName + ".GetMenuByLevel:" + e.Message);
			}
			finally
			{
				oDAL.CloseConn();
			}
			return oDS;
		}

		public static DataSet GetMenuByFatherMenu(string FatherMenu)
		{
			CDAL oDAL = null;
			DataSet oDS;
			try
			{
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				oDS = oDAL.GetDataSet("SystemMenuSelDel_sp" , "'zh-tw'" , "'FATHER'" , CUtility.Quote(FatherMenu));
			}
			catch(Exception e)
			{
				throw new Exception(CSystemMenu.ClassName + ".GetMenuByFatherMenu:" + e.Message);
			}
			finally
			{
				oDAL.CloseConn();
			}
			return oDS;
		}
	}
}
