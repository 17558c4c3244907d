/*
 * Maps menu action rows, keyed by a function code plus an action code, to objects and moves them
 * to and from the database through CDAL stored procedure calls. CPubMenuActionEntity holds one row
 * plus in-memory flags, and Save turns those flags into a NEW, EDIT or DELETE command.
 * CPubMenuAction adds Load and static count, lookup, list and delete calls, each filling objects
 * through the virtual DataFromSource. CPubMenuActionPerm reads rows from a permission procedure,
 * and its override reads an Authorized column in place of the audit columns. CPubMenuActionPerms
 * collects those objects and stamps each added one with a running number that FindByOrder
 * searches. Methods that take a CDAL use it without closing it, and when given null they open and
 * close their own.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using PelbeRiaDal;

namespace SystemBase
{
	#region CPubMenuActionEntity
	
	/// <summary>
	/// Represent an instance of the function channel.
	/// </summary>
	[Serializable]
	public class CPubMenuActionEntity
	{
		/// <summary>Class name.</summary>
		public static readonly string ClassName = "CPubMenuActionEntity";
		#region MemmberVariables
		/// <summary>
		/// Together with m_ActionCode this is the key sent to the select/delete procedure. Save
		/// refuses EDIT and DELETE when it is empty.
		/// </summary>
		private string m_FunctionCode;
		private string m_ActionCode;
		private int m_OrderNo;
		private string m_ActionCName;
		private string m_ActionEName;
		private string m_Note;
		private string m_LUpBy;
		private System.DateTime m_LUpDt;
		private string m_RowGuid;

		/// <summary>
		/// Set to true by the constructor and cleared by DataFromSource. Together with m_IsDeleted
		/// it decides which command Save sends.
		/// </summary>
		private bool m_IsNewAdded;
		private bool m_IsDeleted;
		/// <summary>
		/// Assigned by CPubMenuActionPerms.Add and Insert from that collection's counter. Save does
		/// not send it to the database.
		/// </summary>
		private int m_AddedOrderNo;
		private string m_CallerLanguage;
		#endregion
		#region property

		public string FunctionCode
		{
			get
			{
				return m_FunctionCode;
			}
			set
			{
				m_FunctionCode = value;
			}
		}
		public string ActionCode
		{
			get
			{
				return m_ActionCode;
			}
			set
			{
				m_ActionCode = value;
			}
		}
		public int OrderNo
		{
			get
			{
				return m_OrderNo;
			}
			set
			{
				m_OrderNo = value;
			}
		}
		public string ActionCName
		{
			get
			{
				return m_ActionCName;
			}
			set
			{
				m_ActionCName = value;
			}
		}
		public string ActionEName
		{
			get
			{
				return m_ActionEName;
			}
			set
			{
				m_ActionEName = value;
			}
		}
		public string Note
		{
			get
			{
				return m_Note;
			}
			set
			{
				m_Note = value;
			}
		}
		public string LUpBy
		{
			get
			{
				return m_LUpBy;
			}
			set
			{
				m_LUpBy = value;
			}
		}
		public System.DateTime LUpDt
		{
			get
			{
				return m_LUpDt;
			}
			set
			{
				m_LUpDt = value;
			}
		}
		public string RowGuid
		{
			get
			{
				return m_RowGuid;
			}
			set
			{
				m_RowGuid = value;
			}
		}

		public bool IsNewAdded
		{
			get
			{
				return m_IsNewAdded;
			}
			set
			{
				m_IsNewAdded = value;
			}
		}

		public bool IsDeleted
		{
			get
			{
				return m_IsDeleted;
			}
			set
			{
				m_IsDeleted = value;
			}
		}

		public int AddedOrderNo
		{
			get
			{
				return m_AddedOrderNo;
			}
			set
			{
				m_AddedOrderNo = value;
			}
		}
		public string CallerLanguage 
		{
			get{return m_CallerLanguage;}
			set{m_CallerLanguage = value;}
		}
		#endregion

		/// <summary>
		/// A fresh object counts as a new, undeleted record, so Save on it sends NEW. OrderNo stays
		/// 0 and LUpDt stays DateTime.MinValue until they are set.
		/// </summary>
		public CPubMenuActionEntity()
		{
			SetDefaultValue();
		}
		/// <summary>
		/// Deep copy the menu action record.
		/// </summary>
		/// <returns>The deep copy of the object.</returns>
		public CPubMenuActionEntity Copy()
		{
			// Always builds the base entity type, so calling Copy on a CPubMenuActionPerm returns
			// an object without Authorized. All copied members are strings, ints, bools or a
			// DateTime.
			CPubMenuActionEntity objTemp = new CPubMenuActionEntity();
			objTemp.FunctionCode = m_FunctionCode;
			objTemp.ActionCode = m_ActionCode;
			objTemp.OrderNo = m_OrderNo;
			objTemp.ActionCName = m_ActionCName;
			objTemp.ActionEName = m_ActionEName;
			objTemp.Note = m_Note;
			objTemp.LUpBy = m_LUpBy;
			objTemp.LUpDt = m_LUpDt;
			objTemp.RowGuid = m_RowGuid;
			objTemp.IsNewAdded = m_IsNewAdded;
			objTemp.IsDeleted = m_IsDeleted;
			objTemp.AddedOrderNo = m_AddedOrderNo;
			objTemp.CallerLanguage = m_CallerLanguage;
			return objTemp;
		}
		/// <summary>
		/// Save the menu action record.
		/// </summary>
		/// <param name="poDAL">The Data Accessor.</param>
		/// <returns>true if save successfully,otherwise false.</returns>
		public bool Save(CDAL poDAL)
		{
			string lsActionType = "";

			// The four cases work like this. New and deleted returns true with no database call,
			// because the row was never stored. New alone sends NEW. Loaded and deleted sends
			// DELETE. Loaded alone sends EDIT.
			if (IsNewAdded)
			{
				if (IsDeleted)
					return true;
				lsActionType = "NEW";

			}
			else
			{
				if (IsDeleted)
					lsActionType = "DELETE";
				else
					lsActionType = "EDIT";

			}
			#region checking... for EDIT and DELETE
			// This check runs before any connection is opened. Only FunctionCode is checked here;
			// ActionCode is not.
			if(lsActionType!="NEW")
			{
				if(m_FunctionCode.Length==0)
				{
					throw new Exception(ClassName+".Save:FunctionCode can not be empty.");
				}
			}
			#endregion
			CDAL loDAL;
			// A caller's CDAL shares its connection and any transaction the caller began. With
			// null, a private CDAL is created and closed below on both the success and failure
			// paths.
			if(poDAL==null)
			{
				loDAL = new CDAL();
			}
			else
			{
				loDAL = poDAL;
			}
			try
			{
				// DELETE sends only the two keys to the select/delete procedure. NEW and EDIT both
				// go to the new/edit procedure, which receives lsActionType to tell them apart.
				if(lsActionType=="DELETE")
				{
					loDAL.CmdType = CmdType.StoredProcedure;
					loDAL.ExecNonQuery("PubMenuActionSelDel_sp"
						,"'zh-tw'",
						"'DELETE'"
						,CUtility.Quote(m_FunctionCode)
						,CUtility.Quote(m_ActionCode)
						);
				}
				else
				{
					loDAL.CmdType = CmdType.StoredProcedure;
					// The arguments must follow the procedure's parameter order: language, action,
					// both keys, OrderNo, the two names, Note, LUpBy, LUpDt, RowGuid. The N prefix
					// is joined to the ToSQL output only for ActionCName and Note.
					loDAL.ExecNonQuery("PubMenuActionNewEdt_sp"
						,"'zh-tw'",
						lsActionType,
						CUtility.ToSQL(m_FunctionCode,"STRING"),
						CUtility.ToSQL(m_ActionCode,"STRING"),
						m_OrderNo
						,"N"+CUtility.ToSQL(m_ActionCName,"STRING")
						,CUtility.ToSQL(m_ActionEName,"STRING")
						,"N"+CUtility.ToSQL(m_Note,"STRING")
						,CUtility.ToSQL(m_LUpBy,"STRING")
						,CUtility.ToSQL(m_LUpDt,"DATE")
						,CUtility.ToSQL(m_RowGuid,"STRING")
						);
				}
				if(poDAL==null)
				{
					loDAL.CloseConn();
				}
				return true;
			}
			catch(Exception e)
			{
				if(poDAL==null)
				{
					loDAL.CloseConn();
				}
				// Only the message text of the inner exception is carried over, prefixed with the
				// class and method name. The inner exception object and its stack trace are not
				// kept.
				throw new Exception(ClassName + ".Save:" +  e.Message);
			}
		}
		/// <summary>
		/// m_OrderNo, m_LUpDt and m_AddedOrderNo are not set here, so they keep 0,
		/// DateTime.MinValue and 0.
		/// </summary>
		private void SetDefaultValue()
		{
			m_IsNewAdded = true;
			m_IsDeleted = false;

			m_FunctionCode = "";
			m_ActionCode = "";
			m_ActionCName = "";
			m_ActionEName = "";
			m_Note = "";
			m_LUpBy = "";

			m_RowGuid = "";
		}
		#region DataFromSource
		/// <summary>
		/// Virtual, so the loaders fill a CPubMenuActionPerm through its own override. Clearing
		/// IsNewAdded makes a later Save send EDIT or DELETE. NULL text columns become empty
		/// strings, other text is trimmed, and a NULL OrderNo becomes 0.
		/// </summary>
		public virtual void DataFromSource(IDataReader pdr)
		{			
			m_IsNewAdded = false;
			m_IsDeleted = false;
			m_FunctionCode = (pdr["FunctionCode"] == DBNull.Value)?string.Empty:pdr["FunctionCode"].ToString().Trim();
			m_ActionCode = (pdr["ActionCode"] == DBNull.Value)?string.Empty:pdr["ActionCode"].ToString().Trim();
			m_OrderNo = Convert.ToInt32(pdr["OrderNo"] == DBNull.Value ? 0 : pdr["OrderNo"]);
			m_ActionCName = (pdr["ActionCName"] == DBNull.Value)?string.Empty:pdr["ActionCName"].ToString().Trim();
			m_ActionEName = (pdr["ActionEName"] == DBNull.Value)?string.Empty:pdr["ActionEName"].ToString().Trim();
			m_Note = (pdr["Note"] == DBNull.Value)?string.Empty:pdr["Note"].ToString().Trim();
			m_LUpBy = (pdr["LUpBy"] == DBNull.Value)?string.Empty:pdr["LUpBy"].ToString().Trim();
			// Convert.ToDateTime(null) returns DateTime.MinValue, so a NULL LUpDt comes back as
			// that value instead of throwing.
			m_LUpDt = Convert.ToDateTime(pdr["LUpDt"] == DBNull.Value ? null : pdr["LUpDt"]);
			m_RowGuid = (pdr["RowGuid"] == DBNull.Value)?string.Empty:pdr["RowGuid"].ToString().Trim();
		}
		#endregion
	}
	#endregion
	#region CPubMenuAction

	/// <summary>
	/// Represent an instance of the function channel entities.
	/// </summary>
	[Serializable]
	public class CPubMenuAction : CPubMenuActionEntity
	{
		/// <summary>Class name.</summary>
		public static readonly string ClassName = "CPubMenuAction";

		public CPubMenuAction():base()
		{

		}
		#region DB releated method


		/// <summary>
		/// Get the amount of menu action.
		/// </summary>
		/// <returns>The amount of menu actions.</returns>
		public static int GetCount()
		{
			int lnReturn = 0;
			CDAL loDAL = null;
			try
			{
				loDAL = new CDAL();
				loDAL.CmdType = CmdType.StoredProcedure;
				// Runs the select/delete procedure in COUNT mode and takes its single integer
				// result through ExecInt.
				lnReturn = loDAL.ExecInt("PubMenuActionSelDel_sp",
					"'zh-tw'",
					"'COUNT'"
					);
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".GetCount:Error occurred.-->" + e.Message);
			}
			finally
			{
				loDAL.CloseConn();
			}
			return lnReturn;
		}
		public static bool Exists(string psFunctionCode, string psActionCode)
		{
			bool lbReturn = false;
			CDAL loDAL = null;
			try
			{
				loDAL = new CDAL();
				loDAL.CmdType = CmdType.StoredProcedure;
				// EXISTS mode with both keys. The procedure's result is read as a boolean.
				lbReturn = loDAL.ExecBoolean("PubMenuActionSelDel_sp",
					"'zh-tw'",
					"'EXISTS'"
					,CUtility.Quote(psFunctionCode)
					,CUtility.Quote(psActionCode)
					);
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".Exists:Error occurred.-->" + e.Message);
			}
			finally
			{
				loDAL.CloseConn();
			}
			return lbReturn;
		}

		/// <summary>
		/// Load a menu action record from the database.
		/// </summary>
		/// <param name="psFunctionCode">The primary key FunctionCode</param>
		/// <param name="psActionCode">The primary key ActionCode</param>
		/// <returns>true if found record ,otherwise false. </returns>
		public bool Load(string psFunctionCode, string psActionCode)
		{
			IDataReader ldr = null;
			CDAL loDAL = null;
			bool lbReturn = false;
			try
			{

				loDAL = new CDAL();
				loDAL.CmdType = CmdType.StoredProcedure;
				// ONE mode with both keys. Only the first row is read; when there is none, this
				// object's fields stay as they were and false is returned.
				ldr = loDAL.ExecReader("PubMenuActionSelDel_sp",
					"'zh-tw'",
					"'ONE'"
					,CUtility.Quote(psFunctionCode)
					,CUtility.Quote(psActionCode)
					);
				if(ldr.Read())
				{
					DataFromSource(ldr);
					lbReturn = true;
				}
				else
				{
					lbReturn = false;
				}
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".Load:Error occurred.-->" + e.Message);
			}
			finally
			{
				// The reader is closed and disposed before the connection is closed.
				if(ldr != null)
				{
					if(!ldr.IsClosed)
					ldr.Close();
					ldr.Dispose();
				}
				loDAL.CloseConn();
			}
			return lbReturn;			
		}
		/// <summary>
		/// Load records from the database.
		/// </summary>
		/// <param name="psSql">Sql clause.</param>
		/// <returns>List of CPubMenuActions objects (or subclasses of it).</returns>
		public static CPubMenuActions LoadBySql(string psSql)
		{
			CPubMenuAction loResult;
			CPubMenuActions loReturn = null;
			IDataReader ldr = null;
			CDAL loDAL = null;
			try
			{
				loReturn = new CPubMenuActions();
				loDAL = new CDAL();
				// psSql runs as given. Its result must include every column DataFromSource reads,
				// including LUpBy, LUpDt and RowGuid. No rows gives an empty collection.
				loDAL.CmdType = CmdType.Text;
				ldr = loDAL.ExecReader(psSql);
				while (ldr.Read())
				{
					loResult = new CPubMenuAction();
					loResult.DataFromSource(ldr);

					loReturn.Add(loResult);
					loResult = null;
				}
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".LoadBySql:" +  e.Message);
			}
			finally
			{
				if(ldr != null)
				{
					if(!ldr.IsClosed)
						ldr.Close();
					ldr.Dispose();
				}
				loDAL.CloseConn();
			}
			return loReturn;
		}
		/// <summary>
		/// Get the list of the menu action entities of a function from database. 
		/// </summary>
		/// <returns>List of CPubMenuActions objects (or subclasses of it).</returns>
		public static CPubMenuActions LoadDetail(string psFunctionCode)
		{
			CPubMenuAction loResult;
			CPubMenuActions loReturn = null;
			IDataReader ldr = null;
			CDAL loDAL = null;
			// Created before the try block, so a failure here reaches the caller unwrapped, unlike
			// in the other loaders.
			loDAL = new CDAL();
			loDAL.CmdType = CmdType.StoredProcedure;
			try
			{
				loReturn = new CPubMenuActions();
				// DETAIL mode with only the function code returns every action row for that
				// function.
				ldr = loDAL.ExecReader("PubMenuActionSelDel_sp",
					"'zh-tw'",
					"'DETAIL'",
					CUtility.Quote(psFunctionCode)
					);
				while (ldr.Read())
				{
					loResult = new CPubMenuAction();
					loResult.DataFromSource(ldr);

					loReturn.Add(loResult);
					loResult = null;
				}
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".LoadDetail:" +  e.Message);
			}
			finally
			{
				if(ldr != null)
				{
					if(!ldr.IsClosed)
						ldr.Close();
					ldr.Dispose();
				}
				loDAL.CloseConn();
			}
			return loReturn;
		}

		/// <summary>
		/// Delete the menu action records of a function.
		/// </summary>
		public static bool DeleteDetail(CDAL poDAL,
			string psFunctionCode)
		{
			bool lbReturn = false;
			CDAL loDAL;
			if(poDAL==null)
			{
				loDAL = new CDAL();
			}
			else
			{
				loDAL = poDAL;
			}
			loDAL.CmdType = CmdType.StoredProcedure;
			try
			{
				// DELETEITEMS mode removes every action of the function in one call. The method
				// returns true only when no exception occurs.
				loDAL.ExecNonQuery("PubMenuActionSelDel_sp",
					"'zh-tw'",
					"'DELETEITEMS'"
					,CUtility.Quote(psFunctionCode)
					);
				lbReturn = true;
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".DeleteDetail:" +  e.Message);
			}
			finally
			{
				if(poDAL==null)
				{
					loDAL.CloseConn();
				}
			}
			return lbReturn;
		}			

		/// <summary>
		/// Delete a menu action record.
		/// </summary>
		/// <param name="poDAL">Data accessor.</param>
		/// <returns>true if deleted successfully,otherwise false.</returns>
		public static bool Delete(CDAL poDAL
			,string psFunctionCode
			,string psActionCode)
		{
			// With no caller CDAL, the delete runs in its own transaction: it commits on success
			// and rolls back on an exception. With a caller CDAL, the caller handles the
			// transaction. Unlike Save's DELETE, the result here is the procedure's boolean
			// answer.
			bool lbReturn = true;
			CDAL loDAL;
			if(poDAL==null)
			{
				loDAL = new CDAL();
				loDAL.BeginTrans();
			}
			else
			{
				loDAL = poDAL;
			}
			try
			{
				loDAL.CmdType = CmdType.StoredProcedure;
				lbReturn = loDAL.ExecBoolean("PubMenuActionSelDel_sp"
						,"'zh-tw'",
						"'DELETE'"
						,CUtility.Quote(psFunctionCode)
						,CUtility.Quote(psActionCode)
						);
				if(poDAL==null)
				{
					loDAL.CommitTrans();
				}
			}
			catch(Exception e)
			{
				if(poDAL==null)
				{
					loDAL.RollbackTrans();
				}
				throw new Exception(ClassName + ".Delete:Error occurred.-->" + e.Message);
			}
			finally
			{
				if(poDAL==null)
				{
					loDAL.CloseConn();
				}
			}
			return lbReturn;
		}	
		#endregion
	}
	#endregion
	#region CPubMenuActionPerm
	/// <summary>
	/// Represent permission of this menu action.
	/// </summary>
	[Serializable]
	public class CPubMenuActionPerm : CPubMenuAction
	{
		/// <summary>Class name.</summary>
		public static readonly string ClassName = "CPubMenuActionPerm";

		#region MemberVariables
		/// <summary>
		/// Filled only from the Authorized column by this class's DataFromSource override.
		/// </summary>
		private bool m_Authorized;
		#endregion
		#region Properties


		/// <summary>
		/// Whether this user is authorized to use this action.
		/// </summary>
		public bool Authorized
		{
			get
			{
				return m_Authorized;
			}
			set
			{
				m_Authorized = value;
			}
		}
		#endregion
		#region DB releated method
		/// <summary>
		/// Get the permission of menu action for this user role.
		/// </summary>
		public static CPubMenuActionPerms GetMenuActionPerm(string psTranType,string psUserID,string psFunctionCode)
		{
			CPubMenuActionPerm loResult;
			CPubMenuActionPerms loReturn = null;
			IDataReader ldr = null;
			CDAL loDAL = null;
			try
			{
				loReturn = new CPubMenuActionPerms();
				loDAL = new CDAL();
				loDAL.CmdType = CmdType.StoredProcedure;
				// psTranType is upper-cased before quoting, so a null value throws here and is
				// wrapped by the catch. Unlike the other procedures, this one takes no language
				// argument.
				ldr = loDAL.ExecReader("PubMenuActionGetPerm_sp",
					CUtility.Quote(psTranType.ToUpper()),
					CUtility.Quote(psUserID),
					CUtility.Quote(psFunctionCode)
					);
				while (ldr.Read())
				{
					loResult = new CPubMenuActionPerm();
					loResult.DataFromSource(ldr);

					loReturn.Add(loResult);
					loResult = null;
				}
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".GetMenuActionPerm:" +  e.Message);
			}
			finally
			{
				if(ldr != null)
				{
					if(!ldr.IsClosed)
						ldr.Close();
					ldr.Dispose();
				}
				loDAL.CloseConn();
			}
			return loReturn;
		}
		#endregion
		#region DataFromSource
		/// <summary>
		/// Skips LUpBy, LUpDt and RowGuid, so the permission result set does not need them. They
		/// keep their defaults of empty strings and DateTime.MinValue. The base fields are private,
		/// so values go through the properties.
		/// </summary>
		public override void DataFromSource(IDataReader pdr)
		{			
			IsNewAdded = false;
			IsDeleted = false;
			FunctionCode = (pdr["FunctionCode"] == DBNull.Value)?string.Empty:pdr["FunctionCode"].ToString().Trim();
			ActionCode = (pdr["ActionCode"] == DBNull.Value)?string.Empty:pdr["ActionCode"].ToString().Trim();
			OrderNo = Convert.ToInt32(pdr["OrderNo"] == DBNull.Value ? 0 : pdr["OrderNo"]);
			ActionCName = (pdr["ActionCName"] == DBNull.Value)?string.Empty:pdr["ActionCName"].ToString().Trim();
			ActionEName = (pdr["ActionEName"] == DBNull.Value)?string.Empty:pdr["ActionEName"].ToString().Trim();
			Note = (pdr["Note"] == DBNull.Value)?string.Empty:pdr["Note"].ToString().Trim();
			// A NULL Authorized becomes 0 and therefore false. Convert.ToBoolean gives true for
			// any nonzero numeric value.
			Authorized = Convert.ToBoolean(pdr["Authorized"] == DBNull.Value ? 0 : pdr["Authorized"]);
		}
		#endregion

	}
	#endregion

	#region CPubMenuActionPerms
    /// <summary>
    /// Represent Array of true if this action can be used, otherwise false.
    /// </summary>
    [Serializable]
    public class CPubMenuActionPerms : System.Collections.CollectionBase
    {
		#region MemberVariables
		/// <summary>
		/// Starts at 1 and only grows, and Remove never lowers it. For example, three adds give 1,
		/// 2 and 3; removing item 2 leaves 1 and 3, and the next Add gets 4.
		/// </summary>
		private int m_NextAddedOrderNo = 1;
		#endregion

		#region Construtor
        public CPubMenuActionPerms()
            : base()
        {

        }
		/// <summary>
		/// Create a CPubMenuActionPerms List from another objs.
		/// </summary>
		/// <param name="objs"></param>
		public CPubMenuActionPerms(CPubMenuActionPerms objs):base()
		{
			for ( int i = 0 ; i < objs.Count ; i++)
			{
				CPubMenuActionPerm loObj = (CPubMenuActionPerm)objs.List[i];
				this.Add(loObj);
			}
		}
		/// <summary>
		/// Create a CPubMenuActionPerms List from a array of objects.
		/// </summary>
		/// <param name="arrObj">Array of the CPubMenuActionPerm object.</param>
		public CPubMenuActionPerms(CPubMenuActionPerm[] arrObj):base()
		{
			for ( int i = 0 ; i < arrObj.Length ; i++)
			{
				CPubMenuActionPerm loObj = arrObj[i];
				this.Add(loObj);
			}
		}
		
		#endregion
		#region Member Variables
		public int NextAddedOrder
		{
			get{ return m_NextAddedOrderNo;}
		}
		#endregion
		#region List operation methods
		public CPubMenuActionPerm this[int index]
		{
			get
			{
				return (CPubMenuActionPerm)List[index];
			}
		}
		public bool Contains(CPubMenuActionPerm obj)
		{
			return List.Contains(obj);
		}
		public int IndexOf(CPubMenuActionPerm obj)
		{
			return List.IndexOf(obj);
		}
		public int Add(CPubMenuActionPerm obj)
		{
			// Overwrites any AddedOrderNo the object already had, including one from another
			// collection.
			obj.AddedOrderNo = m_NextAddedOrderNo;
			m_NextAddedOrderNo++;
			return List.Add(obj);
		}
		public void AddRange(CPubMenuActionPerms objs)
		{
			for ( int i = 0 ; i < objs.Count ; i++)
			{
				CPubMenuActionPerm loObj = (CPubMenuActionPerm)objs.List[i];
				this.Add(loObj);
			}
		}
		public void AddRange(CPubMenuActionPerm[] arrObj)
		{
			for ( int i = 0 ; i < arrObj.Length ; i++)
			{
				CPubMenuActionPerm loObj = arrObj[i];
				this.Add(loObj);
			}
		}
		public void Insert(int index, CPubMenuActionPerm obj)
		{
			// The number records the order of addition, not the list position. Inserting at index
			// 0 after two adds gives that item 3.
			obj.AddedOrderNo = m_NextAddedOrderNo;
			m_NextAddedOrderNo++;
			List.Insert(index,obj);
		}
		public void Remove(CPubMenuActionPerm obj)
		{
			List.Remove(obj);
		}
		public void CopyTo(CPubMenuActionPerm[] arrObj,int index)
		{
			List.CopyTo(arrObj,index);
		}
		#endregion

        #region method

		/// <summary>
		/// Find the CPubMenuActionPerm object by primary key.
		/// </summary>
		/// <param name="psFunctionCode">Primary key-Function Code.</param>
		/// <param name="psActionCode">Primary key-action Code.</param>
		/// <returns>the CPubMenuActionPerm object.</returns>
		public CPubMenuActionPerm Find(string psFunctionCode, string psActionCode)
		{
			// Linear scan that returns the first match, or null when none matches. The comparison
			// uses string ==, so case and spaces must match; DataFromSource already trims.
			CPubMenuActionPerm loReturn = null;
			for(int i = 0 ; i < Count ; i ++)
			{
				if(   ((CPubMenuActionPerm)List[i]).FunctionCode == psFunctionCode &&
					((CPubMenuActionPerm)List[i]).ActionCode == psActionCode 
					)
				{
					loReturn = (CPubMenuActionPerm)List[i];
					break;
				}
			}
			return loReturn;
		}
		public CPubMenuActionPerm FindByOrder(int pnAddedOrderNo)
		{
			// Returns the first item with that AddedOrderNo, or null when none has it.
			CPubMenuActionPerm loReturn = null;
			for(int i = 0 ; i < Count ; i ++)
			{
				if(   ((CPubMenuActionPerm)List[i]).AddedOrderNo == pnAddedOrderNo  )
				{
					loReturn = (CPubMenuActionPerm)List[i];
					break;
				}
			}
			return loReturn;
		}

        #endregion

		#region Enumerator methods
		/// <summary>
		/// Returns a typed enumerator, so foreach over this collection yields CPubMenuActionPerm
		/// without casts.
		/// </summary>
		public CPubMenuActionPermsEnumerator GetEnumerator()
		{
			return new CPubMenuActionPermsEnumerator(this);
		}
		#endregion

    } //End of Class
	#endregion

	#region CPubMenuActionPermsEnumerator
	/// <summary>
	/// Passes every call through to the collection's underlying enumerator. Current casts each item
	/// to CPubMenuActionPerm.
	/// </summary>
	public class CPubMenuActionPermsEnumerator : IEnumerator
	{
		System.Collections.IEnumerator _enumerator;
		System.Collections.IEnumerable _temp;

		public CPubMenuActionPermsEnumerator(CPubMenuActionPerms mappings)
		{
			// Calling through IEnumerable reaches CollectionBase's enumerator, not the typed
			// GetEnumerator. Calling the typed one would build this class again and recurse
			// without end.
			_temp = (IEnumerable)(mappings);
			_enumerator = _temp.GetEnumerator();
		}

		public CPubMenuActionPerm Current
		{
			get
			{
				return (CPubMenuActionPerm)(_enumerator.Current);
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return _enumerator.Current;
			}
		}

		public bool MoveNext()
		{
			return _enumerator.MoveNext();
		}

		bool IEnumerator.MoveNext()
		{
			return _enumerator.MoveNext();
		}

		public void Reset()
		{
			_enumerator.Reset();
		}

		void IEnumerator.Reset()
		{
			_enumerator.Reset();		
		}
	}
	#endregion
}//End of the namespace
