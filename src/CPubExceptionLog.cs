/*
 * Reads and deletes exception-log records. All calls except LoadBySql and GetPubExceptionLogInfo
 * go to the stored procedure PubExceptionLogSelDel_sp, with 'zh-tw' as the first argument and an
 * operation keyword as the second: COUNT, EXISTS, ONE, PAGE, ALL or DELETE. The static methods
 * return counts, flags or a CPubExceptionLogs built row by row through the inherited
 * DataFromSource, while Load fills the instance it is called on. Each data method opens its own
 * CDAL and closes it in finally, except Delete when the caller passes one in. Failures are
 * rethrown as a plain Exception whose text starts with the class and method name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.Security;
using PelbeRiaDal;
namespace SystemBase
{
	/// <summary>
	/// CPubExceptionLog 的摘要描述。
	/// </summary>
	[Serializable]
	public class CPubExceptionLog : CPubExceptionLogEntity
	{
		/// <summary>
		/// Prefix for every rethrown error message, e.g. "CPubExceptionLog.Exists:Error
		/// occurred.--&gt;" followed by the inner exception's message.
		/// </summary>
		public static readonly  string ClassName = "CPubExceptionLog";

		//建構
		public CPubExceptionLog()
		{
		}

		//目前共有幾筆資料
		public static int GetCount()
		{
			int nCount = 0;
			CDAL oDAL = null;
			try
			{
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				// The literal arguments carry their own single quotes, so they reach CDAL already
				// in the form 'zh-tw' and 'COUNT'.
				nCount = oDAL.ExecInt("PubExceptionLogSelDel_sp", 
									"'zh-tw'", 
									"'COUNT'");
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".GetCount:Error occurred.-->" + ex.Message);
			}
			finally
			{
				oDAL.CloseConn();
			}
			return nCount;
		}

		//是否存在
		public static bool Exists(int pnSeqNO)
		{
			bool bExists = false;
			CDAL oDAL = null;
			try
			{
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				bExists = oDAL.ExecBoolean("PubExceptionLogSelDel_sp",
											"'zh-tw'",
											"'EXISTS'",
											pnSeqNO);
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".Exists:Error occurred.-->" + ex.Message);
			}	
			finally
			{
				oDAL.CloseConn();
			}
			return bExists;
		}

		//讀取資料
        public bool Load(int pnSeqNO)
		{
			IDataReader readerData = null;
			CDAL oDAL = null;						
			bool bExists = false;
			try
			{
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;				
                readerData = oDAL.ExecReader("PubExceptionLogSelDel_sp",
					"'zh-tw'",
					"'ONE'",
					pnSeqNO);								

				// Only the first row is read; if there is none, Load returns false and leaves this
				// instance's fields as they were.
				bExists = readerData.Read();				
				if (bExists)
				{
					DataFromSource(readerData);
					bExists = true;
				}
				else
				{
					bExists = false;
				}
			}
			catch(Exception ex)
			{	
				throw new Exception(ClassName + ".Load:Error occurred.-->" + ex.Message);
			}
			finally
			{
				// The reader is closed and disposed before CloseConn, so it no longer holds the
				// connection when that is closed; the null check covers an ExecReader that threw.
				if(readerData != null)
				{
					if(!readerData.IsClosed) readerData.Close();
					readerData.Dispose();
				}
			    oDAL.CloseConn();
			}		
			return bExists;
		}
		
		//取得分頁資料
		public static CPubExceptionLogs LoadPage(int pnPageIndex, int pnPageSize)
		{
			CPubExceptionLog oObj;
			CPubExceptionLogs oObjs = null;
			IDataReader readerData = null;
			CDAL oDAL = null;						
			try
			{
				oObjs = new CPubExceptionLogs();
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;				
				// Page index and size go through as unquoted ints, and how the page is cut is left
				// to the procedure; no rows gives an empty collection, not null.
				readerData = oDAL.ExecReader("PubExceptionLogSelDel_sp",
					"'zh-tw'", 
					"'PAGE'", 
					pnPageIndex, 
					pnPageSize);									

				while (readerData.Read())
				{
					oObj = new CPubExceptionLog();
					oObj.DataFromSource(readerData);
					oObjs.Add(oObj);
					oObj = null;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".LoadPage:" + ex.Message);
			}
			finally
			{
				if(readerData != null)
				{
					if(!readerData.IsClosed) readerData.Close();
					readerData.Dispose();
				}
			    oDAL.CloseConn();
			}		
			return oObjs;
		}

		//以SQL取得資料
		public static CPubExceptionLogs LoadBySql(string psSql)
		{
			CPubExceptionLog oObj;
			CPubExceptionLogs oObjs = null;
			IDataReader readerData = null;
			CDAL oDAL = null;						
			try
			{
				oObjs = new CPubExceptionLogs();
				oDAL = new CDAL();
				// Text mode runs psSql exactly as given, and each row is mapped by the same
				// DataFromSource used for the procedure loads.
				oDAL.CmdType = CmdType.Text;
				readerData = oDAL.ExecReader(psSql);									

				while (readerData.Read())
				{
					oObj = new CPubExceptionLog();
					oObj.DataFromSource(readerData);
					oObjs.Add(oObj);
					oObj = null;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".LoadBySql:" + ex.Message);
			}
			finally
			{
				if(readerData != null)
				{
					if(!readerData.IsClosed) readerData.Close();
					readerData.Dispose();
				}
				oDAL.CloseConn();
			}		
			return oObjs;
		} 

        //以SQL取得例外記錄資料集
        public static DataSet GetPubExceptionLogInfo(String strSQL)
        {
            CDAL oDAL = null;						
            try
            {
                oDAL = new CDAL();
                oDAL.CmdType = CmdType.Text;
                // Returning inside try still runs finally, so the connection is closed after
                // GetDataSet has filled the DataSet, which can be read without an open connection.
                return oDAL.GetDataSet(strSQL, null);									
            }
            catch(Exception ex)
            {
                throw new Exception(ClassName + ".GetPubExceptionLogInfo:" + ex.Message);
            }
            finally
            {
                oDAL.CloseConn();
            }		
        }

		//取得全部資料
		public static CPubExceptionLogs LoadAll()
		{
			CPubExceptionLog oObj;
			CPubExceptionLogs oObjs = null;
			IDataReader readerData = null;
			CDAL oDAL = null;						
			try
			{
				oObjs = new CPubExceptionLogs();
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				readerData = oDAL.ExecReader("PubExceptionLogSelDel_sp",
											"'zh-tw'",
											"'ALL'");									

				while (readerData.Read())
				{
					oObj = new CPubExceptionLog();
					oObj.DataFromSource(readerData);
					oObjs.Add(oObj);
					oObj = null;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".LoadAll:" + ex.Message);
			}
			finally
			{
				if(readerData != null)
				{
					if(!readerData.IsClosed) readerData.Close();
					readerData.Dispose();
				}
			    oDAL.CloseConn();
			}		
			return oObjs;
		}

		//刪除資料
		public static bool Delete(CDAL poDAL, int pnSeqNO)
		{
			// bSuccess is never reassigned, so the method returns true whenever it returns at all;
			// a failed delete shows up only as an exception.
			bool bSuccess = true;
			CDAL oDAL;
			// A caller-supplied CDAL lets this delete share the caller's connection, and the
			// caller then keeps ownership of it: it is not closed here.
			if(poDAL == null)
			{
				oDAL = new CDAL();
			}
			else
			{
				oDAL = poDAL;
			}
			try
			{
				oDAL.CmdType = CmdType.StoredProcedure;	
				oDAL.ExecNonQuery("PubExceptionLogSelDel_sp",
									"'zh-tw'",
									"'DELETE'",
									pnSeqNO);
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".Delete:Error occurred.-->" + ex.Message);
			}
			finally
			{
				if(poDAL == null)
				{
					oDAL.CloseConn();
				}
			}		
			return bSuccess;
		}
	}
}
