/*
 * Loads, counts, checks and deletes area records. Apart from LoadBySql, every database call goes
 * to the stored procedure BAreaSelDel_sp with "zh-tw" first, then an action keyword (COUNT,
 * EXISTS, ONE, ONE_BY_ID, PAGE, ALL or DELETE), then any key or paging values. Each method opens
 * its own CDAL and closes it in finally, except that Delete can join a caller's transaction. Rows
 * are copied into objects by DataFromSource, which comes from CBAreaEntity. Failures are thrown
 * again as new exceptions that keep only the original message, prefixed with ClassName and the
 * method name.
 */
using System;
using System.Data;
using PelbeRiaDal;

namespace SystemBase
{
	/// <summary>
	/// ATTBase 的摘要描述 領域
	/// </summary>
	[Serializable]
	public class CBArea : CBAreaEntity
	{
		public CBArea()
		{
		}
		/// <summary>
		/// Prefix put on every exception message thrown by this class.
		/// </summary>
		static public readonly string ClassName = "CBArea";
		#region #1 oInt GetCount() 取得共有幾筆 回傳int
		/// <summary>
		/// Returns the integer the procedure gives for the COUNT action.
		/// </summary>
		static public int GetCount()
		{
			int locInt = 0;
			CDAL locDAL = null;
			try
			{
				locDAL = new CDAL();
			    locDAL.CmdType = CmdType.StoredProcedure;
			    locInt = locDAL.ExecInt("BAreaSelDel_sp",
			         CUtility.Quote("zh-tw"),
			         CUtility.Quote("COUNT"));
			}
			catch (System.Exception e)
			{
				// Only e.Message is carried over, so the original exception type and stack are not
				// kept.
				throw new Exception(ClassName + ".GetCount:Error occurred.-->" + e.Message);
			}
			finally
			{
				locDAL.CloseConn();
			}
			return locInt;
		}//GetCount
		#endregion
		#region #2 bool Exists() 判斷是否存在
		/// <summary>
		/// Asks the procedure whether an area with this code exists and returns the boolean it
		/// gives back.
		/// </summary>
		static public bool Exists(string psAreaCode)
		{
			bool rvExists = false;
			CDAL locDAL = null;
			try
			{
				locDAL = new CDAL();
				locDAL.CmdType = CmdType.StoredProcedure;
				rvExists = locDAL.ExecBoolean("BAreaSelDel_sp",
				           CUtility.Quote("zh-tw"),
				           CUtility.Quote("EXISTS"),
				           CUtility.Quote(psAreaCode));
			}
			catch (System.Exception e)
			{
				throw new Exception(ClassName + ".Exists:Error occurred.-->" + e.Message);
			}
			finally
			{
				locDAL.CloseConn();
			}
			return rvExists;
		}//Exists()
		#endregion

		#region #3 LoadData
		/// <summary>
		/// 載入資料 主索引鍵 傳入參數 AreaCode
		/// </summary>
		/// <param name="psAreaCode"></param>
		/// <returns></returns>
		public bool Load(string psAreaCode)
		{
			IDataReader locIDR = null;
			CDAL locDAL = null;
			bool rvFound = false;
			try
			{
				locDAL = new CDAL();
				locDAL.CmdType = CmdType.StoredProcedure;
				// The area code is passed through CUtility.Quote, just like the language and
				// action strings.
				locIDR = locDAL.ExecReader("BAreaSelDel_sp",
				           CUtility.Quote("zh-tw"),
				           CUtility.Quote("ONE"),
				           CUtility.Quote(psAreaCode));
				if(locIDR.Read())
				{
					DataFromSource(locIDR);
					rvFound = true;
				}else{
					rvFound = false;
				}
			}
			catch (System.Exception e)
			{
				throw new System.Exception(ClassName + ".Load:Error occurred.-->" + e.Message);
			}
			finally
			{
					// The reader is closed before its connection, and only if it was created.
					if (locIDR != null){
						if (!locIDR.IsClosed)locIDR.Close();
						locIDR.Dispose();
					}
					locDAL.CloseConn();
			}
			return rvFound;
		}//Load()
		/// <summary>
		/// 載入資料 主索引鍵 傳入參數 ID
		/// </summary>
		/// <param name="psID"></param>
		/// <returns></returns>
		public bool Load(int psID)
		{
			IDataReader locIDR = null;
			CDAL locDAL = null;
			bool rvFound = false;
			try
			{
				
				locDAL = new CDAL();
				locDAL.CmdType = CmdType.StoredProcedure;
				locIDR = locDAL.ExecReader("BAreaSelDel_sp",
				           CUtility.Quote("zh-tw"),
				           CUtility.Quote("ONE_BY_ID"),
				           psID);
				if(locIDR.Read())
				{
					DataFromSource(locIDR);
					rvFound = true;
				}else{
					rvFound = false;
				}
			}
			catch (System.Exception e)
			{
				throw new System.Exception(ClassName + ".Load:Error occurred.-->" + e.Message);
			}
			finally
			{
					if (locIDR != null){
						if (!locIDR.IsClosed)locIDR.Close();
						locIDR.Dispose();
					}
					locDAL.CloseConn();
			}
			return rvFound;
		}//Load()
		#endregion
		#region #4 分頁：static public CBAreas LoadPage(int pnPageIndex, int pnPageSize)
		/// <summary>
		/// Returns one page of areas. The page index and size go to the procedure unquoted, and the
		/// procedure decides what the index counts from. A page with no rows gives an empty
		/// collection, not null.
		/// </summary>
		static public CBAreas LoadPage(int pnPageIndex, int pnPageSize)
		{
			CBAreas rvCBAreas = null;
			CBArea locBO;
			IDataReader locIDR = null;
			CDAL locDAL = null;
			
			try
			{
				rvCBAreas = new CBAreas();
				locDAL = new CDAL();
				locDAL.CmdType = CmdType.StoredProcedure;
				locIDR = locDAL.ExecReader("BAreaSelDel_sp",
				           CUtility.Quote("zh-tw"),
				           CUtility.Quote("PAGE"),
				           pnPageIndex,
				           pnPageSize);
				while(locIDR.Read())
				{
					// Each row gets its own new CBArea, so the objects in the collection never
					// share state.
					locBO = new CBArea();
					locBO.DataFromSource(locIDR);
					rvCBAreas.Add(locBO);
					locBO = null;
				}
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".LoadPage:" + e.Message);
			}
			finally
			{
				if (locIDR != null){
					if (!locIDR.IsClosed)locIDR.Close();
					locIDR.Dispose();
				}
				locDAL.CloseConn();
			}
			return rvCBAreas;
		}//LoadPage
		#endregion
		#region #5 CBAreas LoadBySql(string psSql)
		/// <summary>
		/// Runs the caller's SQL text as given and maps each row with DataFromSource. The result
		/// columns must therefore be the ones DataFromSource reads.
		/// </summary>
		static public CBAreas LoadBySql(string psSql)
		{
			CBAreas rvCBAreas = null;
			CBArea locBO;
			IDataReader locIDR = null;
			CDAL locDAL = null;
			
			try
			{
				rvCBAreas = new CBAreas();
				locDAL = new CDAL();
				// Text command type, unlike the other methods, which use the stored procedure.
				locDAL.CmdType = CmdType.Text;
				locIDR = locDAL.ExecReader(psSql);
				while(locIDR.Read())
				{
					locBO = new CBArea();
					locBO.DataFromSource(locIDR);
					rvCBAreas.Add(locBO);
					locBO = null;
				}
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".LoadBySql:" + e.Message);
			}
			finally
			{
				if (locIDR != null){
					if (!locIDR.IsClosed)locIDR.Close();
					locIDR.Dispose();
				}
				locDAL.CloseConn();
			}
			return rvCBAreas;
		}//LoadBySql
		#endregion
		#region #6 CBAreas LoadAll()
		/// <summary>
		/// Returns every area the ALL action yields, in the order the procedure returns them.
		/// </summary>
		static public CBAreas LoadAll()
		{
			CBAreas rvCBAreas = null;
			CBArea locBO;
			IDataReader locIDR = null;
			CDAL locDAL = null;
			
			try
			{
				rvCBAreas = new CBAreas();
				locDAL = new CDAL();
				locDAL.CmdType = CmdType.StoredProcedure;
				locIDR = locDAL.ExecReader("BAreaSelDel_sp",
				           CUtility.Quote("zh-tw"),
				           CUtility.Quote("ALL"));
				while(locIDR.Read())
				{
					locBO = new CBArea();
					locBO.DataFromSource(locIDR);
					rvCBAreas.Add(locBO);
					locBO = null;
				}
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".LoadAll:" + e.Message);
			}
			finally
			{
				if (locIDR != null){
					if (!locIDR.IsClosed)locIDR.Close();
					locIDR.Dispose();
				}
				locDAL.CloseConn();
			}
			return rvCBAreas;
		}//LoadAll
		#endregion
		/// <summary>
		/// Replaces BFactorys with the factories CBFactory.LoadDetail returns for the code. It
		/// returns true whenever that call does not throw.
		/// </summary>
		public bool LoadBFactory(string psAreaCode)
		{
			this.BFactorys = CBFactory.LoadDetail(psAreaCode);
			return true;
		}
		#region #9 刪除
		/// <summary>
		/// Deletes an area's factories and then the area itself. With a null poDAL, it creates its
		/// own CDAL and owns that transaction: it begins, commits or rolls back, and closes it.
		/// Otherwise the caller's CDAL is used, and the caller must commit, roll back and close it.
		/// </summary>
		static public bool Delete(CDAL poDAL, string psAreaCode)
		{
			bool rvDeleted = true;
			CDAL locDAL;
						
			if (poDAL == null)
			{
				locDAL = new CDAL();
				locDAL.BeginTrans();
			}else
			{
				locDAL = poDAL;
			}
			try
			{
                locDAL.CmdType = CmdType.StoredProcedure;
				// Load opens a separate CDAL, so it reads the area before this transaction
				// deletes it.
				CBArea locBO = new CBArea();
				// Factory rows are removed first, on the same locDAL, so they fall in the same
				// transaction as the area delete. If no area matches, the factory step is skipped
				// but the DELETE action still runs.
				if(locBO.Load(psAreaCode))
				{
					CBFactory.DeleteDetail(locDAL,locBO.AreaCode);
				}
				// The result of the DELETE action is what this method returns.
				rvDeleted = locDAL.ExecBoolean("BAreaSelDel_sp",
					CUtility.Quote("zh-tw"),
				           CUtility.Quote("DELETE"),
				           CUtility.Quote(psAreaCode));
				if (poDAL == null){locDAL.CommitTrans();}
			}
			catch (System.Exception e)
			{
				// With a caller's CDAL nothing is rolled back here; the rethrown exception leaves
				// that to the caller.
				if (poDAL == null){locDAL.RollbackTrans();}
				throw new Exception(ClassName + ".Delete:Error occurred.-->" + e.Message);
			}
			finally
			{
				if (poDAL == null){locDAL.CloseConn();}
			}
			return rvDeleted;
		}//Delete()
		#endregion
	}
}
