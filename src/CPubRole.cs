/*
 * Adds database access to the role entity: static methods count, test, list and delete roles, and
 * instance methods fill the current object from one matching row. Most methods open a CDAL, set
 * the command type and call PubRoleSelDel_sp with a quoted language literal, a quoted operation
 * verb and its arguments. Every returned row becomes a role through the inherited DataFromSource.
 * Delete alone can join a caller's CDAL, and it runs its own transaction when given none. Database
 * failures are rethrown as a new Exception whose message starts with the class name. CPubRoles
 * holds the results, and CPubRolesEnumerator gives typed foreach over them.
 */
using System;
using System.Data;
using PelbeRiaDal;
namespace SystemBase
{
	/// <summary>
	/// 角色管理功能.
	/// </summary>
	[Serializable]
	public class CPubRole : CPubRoleEntity
	{
		/// <summary>
		/// Prefix of the wrapped exception messages thrown by this class.
		/// </summary>
		public static readonly string ClassName="CPubRole";

		/// <summary>
		/// 構造函數
		/// </summary>
		public CPubRole()
		{
		}

		///GetCount------------------------------------------------------
		public static int GetCount()
		{
			int nCount = 0;
			CDAL oDAL=null;
			try
			{
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;

				// The COUNT verb returns a single integer; the verb string carries its own single
				// quotes, like the language literal.
				nCount = oDAL.ExecInt("PubRoleSelDel_sp",new object[] {"'zh-tw'", "'COUNT'"} );

			}
			catch ( Exception e)
			{
                throw new Exception(ClassName + ".GetCount:Error occurred.-->" + e.Message);
			}
			finally
			{
				// The null check covers a CDAL constructor that throws before oDAL is assigned.
				if (oDAL != null) oDAL.CloseConn();
			}
			return nCount;
		}

		///Exists------------------------------------------------------
		public static bool Exists(string psName)
		{
			bool bExist = false;

			CDAL oDAL=null;
			try
			{
				oDAL = new CDAL();

				oDAL.CmdType = CmdType.StoredProcedure;

				// Looks up by role name under EXISTS_NAME, and the name passes through
				// CUtility.Quote before it is sent.
				bExist = oDAL.ExecBoolean("PubRoleSelDel_sp",new object[] {"'zh-tw'", "'EXISTS_NAME'"
                               , CUtility.Quote(psName) });

			}
			catch ( Exception e)
			{
                throw new Exception(ClassName + ".Exists:Error occurred.-->" + e.Message);
			}
			finally
			{
				oDAL.CloseConn();
			}
			return bExist;
		}

		/// <summary>
		/// Exists_Guid
		/// </summary>
		public static bool Exists_Guid(string psRoleID)
		{
			bool bExist = false;

			CDAL oDAL=null;
			try
			{
				oDAL = new CDAL();

				oDAL.CmdType = CmdType.StoredProcedure;

				// Same test as Exists, but it matches the role id under the EXISTS_ROLEID verb.
				bExist = oDAL.ExecBoolean("PubRoleSelDel_sp",new object[] {"'zh-tw'", "'EXISTS_ROLEID'"
                               , CUtility.Quote(psRoleID) });

			}
			catch ( Exception e)
			{
                throw new Exception(ClassName + ".Exists:Error occurred.-->" + e.Message);
			}
			finally
			{
				oDAL.CloseConn();
			}
			return bExist;
		}

		///Load------------------------------------------------------
		public bool Load(string psName)
		{
			// Reads only the first returned row: on a hit it overwrites this object's fields and
			// returns true, and on no row it returns false and leaves the object as it was.
			IDataReader pdr=null;
			CDAL oDAL=null;
			try
			{
				oDAL = new CDAL();

				oDAL.CmdType = CmdType.StoredProcedure;

				pdr = oDAL.ExecReader("PubRoleSelDel_sp",new object[] {"'zh-tw'", "'ONE_NAME'"
                               , CUtility.Quote(psName) });
				if(pdr.Read())
				{
					DataFromSource(pdr);
					return true;
				}
				else
				{
					return false;
				}
			}
			catch ( Exception e)
			{
                throw new Exception(ClassName + ".Load:Error occurred.-->" + e.Message);
			}
			finally
			{
				// The reader is closed and disposed before its connection is closed.
				if(pdr!=null)
				{
					if (!pdr.IsClosed) pdr.Close();
					pdr.Dispose();
				}
				oDAL.CloseConn();
			}
		}

		/// <summary>
		/// Load_Guid
		/// </summary>
		public bool Load_Guid(string psRoleID)
		{
			IDataReader pdr=null;
			CDAL oDAL=null;
			try
			{
				oDAL = new CDAL();

				oDAL.CmdType = CmdType.StoredProcedure;

				// Same as Load, but it selects by role id under the ONE_ROLEID verb.
				pdr = oDAL.ExecReader("PubRoleSelDel_sp",new object[] {"'zh-tw'", "'ONE_ROLEID'"
                               , CUtility.Quote(psRoleID) });
				if(pdr.Read())
				{
					DataFromSource(pdr);
					return true;
				}
				else
				{
					return false;
				}
			}
			catch ( Exception e)
			{
                throw new Exception(ClassName + ".Load:Error occurred.-->" + e.Message);
			}
			finally
			{
				if(pdr!=null)
				{
					if (!pdr.IsClosed) pdr.Close();
					pdr.Dispose();
				}
				oDAL.CloseConn();
			}
		}

		///LoadPage----------------------------------------------------
		public static CPubRoles LoadPage(
				int pnPageIndex ,
				int pnPageSize )
		{
			CPubRole obj;
			CPubRoles objs = null;
			IDataReader pdr=null;
			CDAL oDAL=null;
			try
			{
				objs = new CPubRoles();
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;

				// Page index and size are passed unchanged, so paging is done by the procedure;
				// rows are added in the order they arrive.
				pdr = oDAL.ExecReader("PubRoleSelDel_sp",new object[] {"'zh-tw'", "'PAGE'"
                               , pnPageIndex, pnPageSize });

				while(pdr.Read())
				{
					obj = new CPubRole();
					obj.DataFromSource(pdr);
					objs.Add(obj);
					// Drops the local reference only; the collection still holds the role.
					obj = null;
				}
			}
			catch ( Exception e)
			{
				throw new Exception(ClassName + ".LoadPage:" + e.Message) ;
			}
			finally
			{
				if(pdr!=null) 
				{
					if (!pdr.IsClosed) pdr.Close();
					pdr.Dispose();
				}
				oDAL.CloseConn();
			}
			return objs;
		}

		///LoadBySql------------------------------------------------------
		public static CPubRoles LoadBySql(string psSql)
		{
			CPubRole obj;
			CPubRoles objs = null;
			IDataReader pdr=null;
			CDAL oDAL=null;
			try
			{
				objs = new CPubRoles();
				oDAL = new CDAL();

				// A text command runs psSql exactly as given, so it must return the columns
				// DataFromSource reads.
				oDAL.CmdType = CmdType.Text;
				pdr = oDAL.ExecReader(psSql);

				while(pdr.Read())
				{
					obj = new CPubRole();
					obj.DataFromSource(pdr);
					objs.Add(obj);
					obj = null;
				}
			}
			catch ( Exception e)
			{
                throw new Exception(ClassName + ".LoadBySql:" + e.Message);
			}
			finally
			{
				if(pdr!=null) 
				{
					if (!pdr.IsClosed) pdr.Close();
					pdr.Dispose();
				}
				oDAL.CloseConn();
			}
			return objs;
		}

        /// <summary>
        /// GetAllUserByPubRole.
        /// </summary>
        public static System.Data.DataSet LoadBySQL1(string strSQL)
        {
            CDAL oDAL = null;
            try
            {
                oDAL = new CDAL();

                oDAL.CmdType = CmdType.Text;
                // Returns the whole result as a DataSet, passing null as the second argument; the
                // finally closes the connection after the return value is produced.
                return oDAL.GetDataSet(strSQL, null);
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".GetAllAssertbyRoomID:" + e.Message);
            }
            finally
            {
                oDAL.CloseConn();
            }
        }        

		///LoadAll------------------------------------------------------
		public static CPubRoles LoadAll()
		{
			CPubRole obj;
			CPubRoles objs = null;
			IDataReader pdr=null;
			CDAL oDAL=null;
			try
			{
				objs = new CPubRoles();
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;

				// The ALL verb takes no further argument.
				pdr = oDAL.ExecReader("PubRoleSelDel_sp",new object[] {"'zh-tw'", "'ALL'"});

				while(pdr.Read())
				{
					obj = new CPubRole();
					obj.DataFromSource(pdr);
					objs.Add(obj);
					obj = null;
				}
			}
			catch ( Exception e)
			{
                throw new Exception(ClassName + ".LoadAll:" + e.Message);
			}
			finally
			{
				if(pdr!=null)
				{
					if (!pdr.IsClosed) pdr.Close();
					pdr.Dispose();
				}
				oDAL.CloseConn();
			}
			return objs;
		}

		///LoadLike------------------------------------------------------
		public static CPubRoles LoadLike(string sName)
		{
			CPubRole obj;
			CPubRoles objs = null;
			IDataReader pdr=null;
			CDAL oDAL=null;
			try
			{
				objs = new CPubRoles();
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;

				// The LIKE matching itself is done by the procedure on the quoted name.
				pdr = oDAL.ExecReader("PubRoleSelDel_sp",new object[] {"'zh-tw'", "'LIKE'"
                                    , CUtility.Quote(sName) });
				while(pdr.Read())
				{
					obj = new CPubRole();
					obj.DataFromSource(pdr);
					objs.Add(obj);
					obj = null;
				}
			}
			catch ( Exception e)
			{
                throw new Exception(ClassName + ".LoadAll:" + e.Message);
			}
			finally
			{
				if(pdr!=null) 
				{
					if (!pdr.IsClosed) pdr.Close();
					pdr.Dispose();
				}
				oDAL.CloseConn();
			}
			return objs;
		}

		///loadPubRoleUser---------------------------------------------
		/// <summary>
		/// LoadPubRoleUser.
		/// </summary>
		public bool LoadPubRoleUser( string psRoleID)
		{
			// Replaces PubRoleUsers with the details for the role id given as the argument, not
			// this object's own id. It always returns true, and any exception from LoadDetail
			// passes through unwrapped.
			PubRoleUsers = CPubRoleUser.LoadDetail(psRoleID);

			return true ;
		}

		///Delete-------------------------------------------------------
		/// <summary>
		/// Delete PubRole.
		/// </summary>
		public static bool Delete(CDAL poDAL,
			string psRoleID)
		{
			bool bResult = true;
			CDAL oDAL;

			//判斷poDAL是否為空,如為空則以內部oDAL處理,
			//否則以外部oDAL唬理(交易及順序性處理)
			if (poDAL==null)
			{
				oDAL = new CDAL();
				// Without a caller's CDAL the delete runs in its own transaction: committed on
				// success, rolled back on failure, and closed in the finally.
				oDAL.BeginTrans();
			}
			else
			{
				// With a caller's CDAL, commit, rollback and close are all left to the caller, so
				// the delete can join a larger transaction.
				oDAL = poDAL;
			}

			try
			{
				oDAL.CmdType = CmdType.StoredProcedure;

				// The procedure's boolean result is what Delete returns.
				bResult = oDAL.ExecBoolean("PubRoleSelDel_sp", new object[] {"'zh-tw'", 
                                             "'DELETE'", CUtility.Quote(psRoleID) });

				if (poDAL==null)
				{
					oDAL.CommitTrans();
				}
			}
			catch ( Exception e)
			{
				if (poDAL==null)
				{
					oDAL.RollbackTrans();
				}
				throw new Exception(ClassName + ".Delete:Error occurred.-->" + e.Message) ;
			}
			finally
			{
				if (poDAL==null)
				{
					oDAL.CloseConn();
				}
			}
			return bResult;	
		}
	}

	/// <summary>
	/// CPubRole Collection.
	/// </summary>

	[Serializable]
	public class CPubRoles : System.Collections.CollectionBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public CPubRoles()
		{
		}

		/// <summary>
		/// 從另外的別且,產生物件.
		/// </summary>
		/// <param name="objs"></param>
		public CPubRoles(CPubRoles objs)
		{
			// Each source item is added through Add in order.
			AddRange(objs);
		}

		/// <summary>
		/// 從陣列,產生物件.
		/// </summary>
		/// <param name="arrObj"></param>
		public CPubRoles(CPubRole[] arrObj)
		{
			AddRange(arrObj) ;
		}

		public CPubRole this[int index]
		{
			get{ return (CPubRole)List[index];}
		}

		//判斷是否包含某一個物件
		public bool Contains(CPubRole obj)
		{
			return List.Contains(obj);
		}

		//傳回某一物件之indxez
		public int IndexOf(CPubRole obj)
		{
			return List.IndexOf(obj);
		}

		//加入一個物件
		public int Add( CPubRole obj )
		{
			// Unlike the menu action collection, Add stamps no order number.
			return List.Add(obj);
		}

		//加入一個CPubRoles Collection
		public void AddRange(CPubRoles objs)
		{
			for (int i = 0; i < objs.Count; i ++)
			{
				CPubRole obj = (CPubRole)objs.List[i];
				Add(obj);
			}
		}
		
		//加入一個CPubRole[] Array
		public void AddRange(CPubRole[] arrObj)
		{
			for (int i = 0; i < arrObj.Length; i ++)
			{
				CPubRole obj = arrObj[i];
				Add(obj);
			}
		}

		//插入一個物件
		public void Insert( int index, CPubRole obj )
		{
			List.Insert(index,obj);
		}

		//移除一個物件
		public void Remove( CPubRole obj )
		{
			List.Remove(obj);
		}

		//複製某一個collection到某一個index
		public void CopyTo(CPubRole[] arrObj, int index)
		{
			List.CopyTo(arrObj,index);
		}

		//尋找某一特定值的entity
		public CPubRole Find(string psName)
		{
			CPubRole obj = null;
			for (int i = 0; i < Count; i ++)
			{
				// Matches on the Name property and returns the first hit, or null when none
				// matches.
				if(((CPubRole)List[i]).Name == psName)
				{
					obj = (CPubRole)List[i];
					break;
				}
			}
			return obj;
		}

		/// <summary>
		/// NextAddedOrder.
		/// </summary>
		public int NextAddedOrder
		{
			get{return m_NextAddedOrderNo;}
		}
		
		/// <summary>
		/// Nothing in this class changes it, so NextAddedOrder always reads 1.
		/// </summary>
		private int m_NextAddedOrderNo=1;

		//取得一般enumerator
		public CPubRolesEnumerator GetEnumerator()
		{
			return new CPubRolesEnumerator(this);
		}
	}

	//實作IEnumerator
	public class CPubRolesEnumerator : System.Collections.IEnumerator
	{
		private System.Collections.IEnumerator _enumerator;
		private System.Collections.IEnumerable _temp;
		
		public CPubRolesEnumerator(CPubRoles mappings)
		{
			// Wraps CollectionBase's enumerator; the members below delegate to it and cast Current
			// to CPubRole.
			_temp = (System.Collections.IEnumerable) (mappings);
			_enumerator = _temp.GetEnumerator();
		}

		public CPubRole Current
		{
			get{ return (CPubRole)_enumerator.Current;}
		}
		
		object System.Collections.IEnumerator.Current
		{
			get { return _enumerator.Current; }
		}

		public bool MoveNext()
		{
			return _enumerator.MoveNext();
		}

		bool System.Collections.IEnumerator.MoveNext()
		{
			return _enumerator.MoveNext();
		}

		public void Reset()
		{ 
			_enumerator.Reset();
		}

		void System.Collections.IEnumerator.Reset()
		{ 
			_enumerator.Reset();
		}
	}
}
