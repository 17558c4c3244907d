/*
 * Reads and deletes SystemMenu rows through the SystemMenuSelDel_sp stored procedure, choosing the
 * operation with a mode string such as 'COUNT', 'ONE', 'PAGE', 'LEVEL' or 'DELETE', and keys
 * single rows by an integer SeqNO. Load hands the first returned row to this instance's
 * DataFromSource. LoadPage, LoadBySql and LoadAll build one CSystemMenu per row into a
 * CSystemMenus collection. GetMenuByLevel and GetMenuByFatherMenu return a raw DataSet instead of
 * entity objects. Errors from each try block are rethrown with the class and method name prefixed
 * to the message.
 */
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

		
		/// <summary>
		/// Returns the integer from 'COUNT' mode; the wrapping exception keeps only the original
		/// message text.
		/// </summary>
		public static int GetCount()
		{
			int iCount = 0;
			CDAL oDAL = null;
			try
			{
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				iCount = oDAL.ExecInt("SystemMenuSelDel_sp", "'zh-tw'", "'COUNT'");
			}
			catch ( Exception e )
			{
				throw new  Exception(CSystemMenu.ClassName + ".GetCount:Error occurred.-->" + e.Message);
			}
			finally
			{
				oDAL.CloseConn();
			}
			return iCount;
		}
		
		/// <summary>
		/// SeqNO is passed as an int, unquoted, unlike the string keys that are sent through
		/// CUtility.Quote.
		/// </summary>
		public static bool Exists(int pnSeqNO)
		{
			bool bExists = false;
			CDAL oDAL = null;
			try
			{
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				bExists = oDAL.ExecBoolean("SystemMenuSelDel_sp", "'zh-tw'", "'EXISTS'", pnSeqNO);
			}
			catch(Exception e)
			{
				throw new Exception(CSystemMenu.ClassName + ".Exists:Error occurred.-->" + e.Message);
			}
			finally
			{
				oDAL.CloseConn();
			}
			return bExists;
		}
		
		/// <summary>
		/// Only the first row is read: the result is true after DataFromSource receives that row,
		/// or false when nothing matched, leaving the fields as they were.
		/// </summary>
		public bool Load(int pnSeqNO)
		{
			IDataReader dr = null;
			CDAL oDAL = null;
			bool bExists = false;
			try
			{
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				dr = oDAL.ExecReader("SystemMenuSelDel_sp", "'zh-tw'", "'ONE'", pnSeqNO);
				if(dr.Read())
				{
					DataFromSource(dr);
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
				// dr is null when ExecReader threw, so it is checked before closing; the reader is
				// released before the connection.
				if(dr != null)
				{
					if(!dr.IsClosed)
						dr.Close();
					dr.Dispose();
				}
				oDAL.CloseConn();
			}
			return bExists;
		}
        #region "Paging"
		/// <summary>
		/// Page index and page size go unchanged to 'PAGE' mode, and the procedure decides which
		/// rows form a page. No rows gives an empty collection.
		/// </summary>
		public static CSystemMenus LoadPage(int pnPageIndex, int pnPageSize)
		{
			CSystemMenu oCSystemMenu;
			CSystemMenus oCSystemMenuColl = null;
			IDataReader dr = null;
			CDAL oDAL = null;
			try
			{
				oCSystemMenuColl = new CSystemMenus();
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				dr = oDAL.ExecReader("SystemMenuSelDel_sp", "'zh-tw'", "'PAGE'", pnPageIndex, pnPageSize);
				while(dr.Read())
				{
					oCSystemMenu = new CSystemMenu();
					oCSystemMenu.DataFromSource(dr);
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
				if(dr != null)
				{
					if(!dr.IsClosed)
						dr.Close();
					dr.Dispose();
				}
				oDAL.CloseConn();
			}
			return oCSystemMenuColl;
		}
		#endregion

		#region "LoadBySql, LoadAll, LoadDetail"
		
		
		/// <summary>
		/// Executes psSql as plain text, and each returned row goes to DataFromSource as is.
		/// </summary>
		public static CSystemMenus LoadBySql(string psSql)
		{
			CSystemMenu oCSystemMenu;
			CSystemMenus oCSystemMenuColl = null;
			IDataReader dr = null;
			CDAL oDAL = null;
			try
			{
				oCSystemMenuColl = new CSystemMenus();
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.Text;
				dr = oDAL.ExecReader(psSql);
				while(dr.Read())
				{
					oCSystemMenu = new CSystemMenu();
					oCSystemMenu.DataFromSource(dr);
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
				if(dr != null)
				{
					if(!dr.IsClosed)
						dr.Close();
					dr.Dispose();
				}
				oDAL.CloseConn();
			}
			return oCSystemMenuColl;
		}
		//LoadAll
		public static CSystemMenus LoadAll()
		{
			// Same loop as LoadBySql, over the rows of the 'ALL' mode.
			CSystemMenu oCSystemMenu;
			CSystemMenus oCSystemMenuColl = null;
			IDataReader dr = null;
			CDAL oDAL = null;
			try
			{
				oCSystemMenuColl = new CSystemMenus();
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				dr = oDAL.ExecReader("SystemMenuSelDel_sp", "'zh-tw'", "'ALL'");
				while(dr.Read())
				{
					oCSystemMenu = new CSystemMenu();
					oCSystemMenu.DataFromSource(dr);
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
				if(dr != null)
				{
					if(!dr.IsClosed)
						dr.Close();
					dr.Dispose();
				}
				oDAL.CloseConn();
			}
			return oCSystemMenuColl;
		}
		#endregion //"LoadBySql, LoadAll"

		#endregion //"LoadDetail, LoadAll, Exists"

		#region "Insert, Update, Delete"

		
		/// <summary>
		/// Returns true whenever it returns; a failure surfaces only as an exception. A supplied
		/// poDAL is used and left open for the caller, while one created here is closed in finally.
		/// </summary>
		public static bool Delete(CDAL poDAL, int pnSeqNO)
		{
			bool bDeleted = true;
			CDAL oDAL;
			if(poDAL == null)
			{
				oDAL = new CDAL();
			}
			else
				oDAL = poDAL;
			try
			{
				oDAL.CmdType = CmdType.StoredProcedure;
				oDAL.ExecNonQuery("SystemMenuSelDel_sp", "'zh-tw'", "'DELETE'", pnSeqNO);
			}
			catch ( Exception e )
			{
				throw new Exception(CSystemMenu.ClassName+ ".Delete:Error occurred.-->"  + e.Message);
			}
			finally
			{
				if(poDAL == null)
				{
					oDAL.CloseConn();
				}
			}
			return bDeleted;
		}
		#endregion
		#endregion  //"Methods"

		/// <summary>
		/// GetDataSet returns the 'LEVEL' rows for LevelNum as a DataSet; the connection is closed
		/// in finally even when an error occurs.
		/// </summary>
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

		/// <summary>
		/// FatherMenu is a string, so it goes through CUtility.Quote, and the 'FATHER' mode rows
		/// come back as a DataSet.
		/// </summary>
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
