/*
 * Reads, checks and deletes permission records through the stored procedure
 * PubPermissionSelDel_sp, and answers permission questions through the table-valued function
 * GetPermAction_fn. Exists, Load and Delete each come in a RowID form, which uses the *_BY_GUID
 * keywords, and a form that takes the four-part key of permission type, user, function code and
 * action code. String inputs pass through CUtility.Quote before reaching CDAL, while the literal
 * keywords carry their own quotes. Most methods open a CDAL and close it in finally; the Delete
 * overloads that take a CDAL use their own connection and transaction only when none is passed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.Security;
using PelbeRiaDal;
using Org;
namespace SystemBase
{
	/// <summary>
	/// CPubPermission 的摘要描述。
	/// </summary>
	[Serializable]
	public class CPubPermission : CPubPermissionEntity
	{
		/// <summary>
		/// Prefix of every wrapped error message, e.g. "CPubPermission.Load:Error occurred.--&gt;"
		/// followed by the inner message.
		/// </summary>
		public static readonly  string ClassName = "CPubPermission";

		//建構
		public CPubPermission()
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
				nCount = oDAL.ExecInt("PubPermissionSelDel_sp",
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
		public static bool Exists(string psRowID)
		{
			bool bExists = false;
			CDAL oDAL = null;
			try
			{
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				// The RowID form uses EXISTS_BY_GUID; the overload below asks the same question by
				// the four-part key with EXISTS.
				bExists = oDAL.ExecBoolean("PubPermissionSelDel_sp",
											"'zh-tw'",
											"'EXISTS_BY_GUID'",
											CUtility.Quote(psRowID));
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

		//是否存在
		public static bool Exists(string psPermissionType, string psUserID, string psFunctionCode, string psActionCode)
		{
			bool bExists = false;
			CDAL oDAL = null;
			try
			{
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				// The arguments must follow the order type, user, function, action, which is the
				// same order used by Load and Delete.
				bExists = oDAL.ExecBoolean("PubPermissionSelDel_sp",
											"'zh-tw'",
											"'EXISTS'",
											CUtility.Quote(psPermissionType),
											CUtility.Quote(psUserID),
											CUtility.Quote(psFunctionCode),
											CUtility.Quote(psActionCode));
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
        public bool Load(string psRowID)
		{
			IDataReader readerData = null;
			CDAL oDAL = null;						
			bool bExists = false;
			try
			{
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;				
                readerData = oDAL.ExecReader("PubPermissionSelDel_sp",
					"'zh-tw'",
					"'ONE_BY_GUID'",
					CUtility.Quote(psRowID));									

				// Only the first row returned is used; with no row, Load returns false and leaves
				// this instance unchanged.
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
				if(readerData != null)
				{
					if(!readerData.IsClosed) readerData.Close();
					readerData.Dispose();
				}
			    // The reader is closed and disposed before CloseConn, and the null check covers an
			    // ExecReader that failed.
			    oDAL.CloseConn();
			}		
			return bExists;
		}

		//讀取資料
		public bool Load(string psPermissionType, string psUserID, string psFunctionCode, string psActionCode)
		{
			IDataReader readerData = null;
			CDAL oDAL = null;						
			bool bExists = false;
			try
			{
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;				
				// Same pattern as the RowID load, but the ONE keyword takes the four-part key in
				// the order type, user, function, action.
				readerData = oDAL.ExecReader("PubPermissionSelDel_sp",
					"'zh-tw'",
					"'ONE'",
					CUtility.Quote(psPermissionType),
					CUtility.Quote(psUserID),
					CUtility.Quote(psFunctionCode),
					CUtility.Quote(psActionCode));								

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
		public static CPubPermissions LoadPage(int pnPageIndex, int pnPageSize)
		{
			CPubPermission oObj;
			CPubPermissions oObjs = null;
			IDataReader readerData = null;
			CDAL oDAL = null;						
			try
			{
				oObjs = new CPubPermissions();
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;				
				// Page index and size are passed as unquoted ints; an empty page yields an empty
				// collection rather than null.
				readerData = oDAL.ExecReader("PubPermissionSelDel_sp",
					"'zh-tw'", 
					"'PAGE'", 
					pnPageIndex, 
					pnPageSize);									

				while (readerData.Read())
				{
					oObj = new CPubPermission();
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
		public static CPubPermissions LoadBySql(string psSql)
		{
			CPubPermission oObj;
			CPubPermissions oObjs = null;
			IDataReader readerData = null;
			CDAL oDAL = null;						
			try
			{
				oObjs = new CPubPermissions();
				oDAL = new CDAL();
				// psSql runs as plain text exactly as given, and its rows are mapped by the same
				// DataFromSource as the procedure loads.
				oDAL.CmdType = CmdType.Text;
				readerData = oDAL.ExecReader(psSql);									

				while (readerData.Read())
				{
					oObj = new CPubPermission();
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

        //取得全部資料
        public static CPubPermissions LoadAll()
        {
            CPubPermission oObj;
            CPubPermissions oObjs = null;
            IDataReader readerData = null;
            CDAL oDAL = null;						
            try
            {
                oObjs = new CPubPermissions();
                oDAL = new CDAL();
                oDAL.CmdType = CmdType.StoredProcedure;
                readerData = oDAL.ExecReader("PubPermissionSelDel_sp",
                                            "'zh-tw'",
                                            "'ALL'");		

                while (readerData.Read())
                {
                    oObj = new CPubPermission();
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
		public static bool Delete(CDAL poDAL, string psRowID)
		{
			bool bSuccess = true;
			CDAL oDAL;
			// With no CDAL passed in, the method owns a new connection and its own transaction: it
			// commits after the call, rolls back in catch and closes in finally. With one passed
			// in, commit, rollback and closing are all left to the caller, so several deletes can
			// run in one transaction.
			if(poDAL == null)
			{
				oDAL = new CDAL();
				oDAL.BeginTrans();
			}
			else
			{
				oDAL = poDAL;
			}
			try
			{
				oDAL.CmdType = CmdType.StoredProcedure;	
				// The result comes from ExecBoolean, so this overload can return false without
				// throwing an exception.
				bSuccess = oDAL.ExecBoolean("PubPermissionSelDel_sp",
										"'zh-tw'",
										"'DELETE_BY_GUID'",
										CUtility.Quote(psRowID));
				if(poDAL == null)
				{
					// The commit sits inside try, so a commit that fails also reaches the rollback
					// in catch.
					oDAL.CommitTrans();
				}
			}
			catch(Exception ex)
			{
				if(poDAL == null)
				{
					oDAL.RollbackTrans();
				}
				throw new Exception(ClassName + ".Delete:Error occurred.-->" + ex.Message);
			}
			finally
			{
				if(poDAL == null)
				{
					// Closing only a connection that was created here keeps a caller-supplied CDAL
					// open for further work.
					oDAL.CloseConn();
				}
			}		
			return bSuccess;
		}

		//刪除資料
		public static bool Delete(CDAL poDAL, string psPermissionType, string psUserID, string psFunctionCode, string psActionCode)
		{
			bool bSuccess = true;
			CDAL oDAL;
			if(poDAL == null)
			{
				oDAL = new CDAL();
				oDAL.BeginTrans();
			}
			else
			{
				oDAL = poDAL;
			}
			try
			{
				oDAL.CmdType = CmdType.StoredProcedure;	
				// Same ownership rules as the RowID delete; the record is chosen by the four-part
				// key with the DELETE keyword.
				bSuccess =  oDAL.ExecBoolean("PubPermissionSelDel_sp",
											"'zh-tw'",
										    "'DELETE'",
										    CUtility.Quote(psPermissionType),
										    CUtility.Quote(psUserID),
										    CUtility.Quote(psFunctionCode), 
										    CUtility.Quote(psActionCode));
				if(poDAL == null)
				{
					oDAL.CommitTrans();
				}
			}
			catch(Exception ex)
			{
				if(poDAL == null)
				{
					oDAL.RollbackTrans();
				}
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

		//刪除資料
		public static bool Delete(string psPermissionType, string psUserID, string psFunctionCode, string psActionCode)
		{
			// Runs before any connection is opened; only the type, user and function codes are
			// checked, and only against the empty string.
			if(psPermissionType == "" || psUserID == "" || psFunctionCode == "")
                throw new Exception(ClassName + ".Delete:ID can not be empty.");
			CDAL oDAL = null;
			try
			{
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				// No transaction is started here, and the result of ExecNonQuery is not used, so
				// the method returns true whenever the call does not throw.
				oDAL.ExecNonQuery("pubPermissionSelDel_sp",
								"'zh-tw'",
							    "'DELETE'",
							    CUtility.Quote(psPermissionType),
							    CUtility.Quote(psUserID),
							    CUtility.Quote(psFunctionCode), 
							    CUtility.Quote(psActionCode));
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".Delete:" + ex.Message);
			}
			finally
			{
				oDAL.CloseConn();
			}
			return true;
		}

		//////////////////////// Permission ////////////////////////////
		//判斷使用者有無此功能指令的權限
		public static bool HasPermission(string psUserCode, string psFunctionCode, string psActionCode)
		{
			bool bHas = false;
			// The user code is turned into a numeric ID before any CDAL exists, and that ID is
			// sent to the function as a quoted string.
			int nUserID = CEmployee.GetUserID(psUserCode);
			CDAL oDAL = new CDAL();
			try
			{
				// Because the CDAL is created outside try, finally always has one to close; there
				// is no catch, so errors reach the caller without the ClassName prefix.
				oDAL.CmdType = CmdType.TableValuedFunction;	//tableValuedFunction
				// HAS_ALL_PERMISSION, and HAS_ROLE_PERMISSION used by HasRolePermission below, are
				// two modes of the same function, GetPermAction_fn.
				bHas = oDAL.ExecBoolean("GetPermAction_fn",
					"'HAS_ALL_PERMISSION'", CUtility.Quote(nUserID.ToString()),
					CUtility.Quote(psFunctionCode), CUtility.Quote(psActionCode));
			}
			finally
			{
				oDAL.CloseConn();
			}
			return bHas;
		}

		//判斷使用者的角色有無此功能指令的權限
		public static bool HasRolePermission(string psUserID, string psFunctionCode, string psActionCode)
		{
			bool bHas = false;
			CDAL oDAL = new CDAL();
			try
			{
				oDAL.CmdType = CmdType.TableValuedFunction;	//tableValuedFunction
				// Takes psUserID as given, with no conversion through CEmployee, unlike
				// HasPermission.
				bHas = oDAL.ExecBoolean("GetPermAction_fn",
										"'HAS_ROLE_PERMISSION'", CUtility.Quote(psUserID),
										CUtility.Quote(psFunctionCode), CUtility.Quote(psActionCode));
			}
			finally
			{
				oDAL.CloseConn();
			}
			return bHas;
		}

		//取得使用者的權限
		public static CPubPermissions LoadUserPermission(string psUserID, string psFunctionCode)
		{
			CPubPermission oObj;
			CPubPermissions oObjs = null;
			IDataReader readerData = null;
			CDAL oDAL = null;
			try
			{
				oObjs = new CPubPermissions();
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				// GET_PERMISSION with USER selects permissions by user; LoadRolePermission sends
				// ROLE, with a role ID in the same argument slot.
				readerData = oDAL.ExecReader("PubPermissionSelDel_sp", 
					"'zh-tw'", 
					"'GET_PERMISSION'", 
					"'USER'", 
					CUtility.Quote(psUserID),
					CUtility.Quote(psFunctionCode));									

				// Each row becomes a new CPubPermission; unlike the exception-log collection,
				// CPubPermissions.Add does not stamp an entry order.
				while (readerData.Read())
				{
					oObj = new CPubPermission();
					oObj.DataFromSource(readerData);
					oObjs.Add(oObj);
					oObj = null;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".LoadUserPermission:" + ex.Message);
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

		//取得角色的權限
		public static CPubPermissions LoadRolePermission(string psRoleID, string psFunctionCode)
		{
			CPubPermission oObj;
			CPubPermissions oObjs = null;
			IDataReader readerData = null;
			CDAL oDAL = null;
			try
			{
				oObjs = new CPubPermissions();
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				// Same call as LoadUserPermission except for ROLE in the third argument.
				readerData = oDAL.ExecReader("PubPermissionSelDel_sp",
					"'zh-tw'", 
					"'GET_PERMISSION'", 
					"'ROLE'", 
					CUtility.Quote(psRoleID), 
					CUtility.Quote(psFunctionCode));									

				while (readerData.Read())
				{
					oObj = new CPubPermission();
					oObj.DataFromSource(readerData);
					oObjs.Add(oObj);
					oObj = null;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".LoadRolePermission:" + ex.Message);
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
	}
}
