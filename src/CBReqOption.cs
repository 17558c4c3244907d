/*
 * Holds one option row and writes it back to the database through stored procedures, with a
 * derived class whose static and instance loaders fill entities from the same procedure. Two
 * flags, IsNewAdded and IsDeleted, decide what Save does: insert, update, delete or nothing. Every
 * loader runs BReqOptionSelDel_sp with a quoted language argument and an action keyword, then
 * copies each row in through DataFromSource. Save and Delete either join a caller's CDAL and its
 * transaction, or open their own, commit or roll back, and close it. Child items in
 * BReqOptionItems are saved after the parent, inside the same transaction.
 */
using System;
using System.Data;
using PelbeRiaDal;

namespace SystemBase
{
	#region CBReqOptionEntity
	/// <summary>
	/// Summary description for CBReqOptionEntity.
	/// </summary>
	[Serializable]
	public class CBReqOptionEntity
	{
		#region Local variables declaration
		/// <summary>local declaration for the Class.</summary>
		public static readonly string ClassName = "CBReqOptionEntity";

		/// <summary>
		/// Sent to the NEW/EDIT procedure and used as the key when deleting child item rows; it
		/// stays 0 on a new entity until set or loaded.
		/// </summary>
		private int m_OptionID;
		private string m_TypeCode;
		private string m_OptionCode;
		private string m_OptionCDesc;
		private string m_OptionEDesc;
		private string m_Note;
		private DateTime m_LastEditDt;
		private string m_LastEditBy;
		private string m_ReqDesc;
		/// <summary>
		/// Stays null until assigned or filled by a LoadBReqOptionItem overload; Save skips the
		/// item loop while it is null.
		/// </summary>
		private CBReqOptionItems m_BReqOptionItems =null;
		/// <summary>
		/// With m_IsDeleted this picks Save's action: new and not deleted gives NEW, new and
		/// deleted does nothing, loaded and not deleted gives EDIT, loaded and deleted gives
		/// DELETE.
		/// </summary>
		private bool m_IsNewAdded;
		private bool m_IsDeleted;
		private int m_AddedOrderNo;
		private string m_CallerLanguage;


		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor, call SetDefaultValue function only
		/// </summary>
		public CBReqOptionEntity()
		{
			
			// Starts the entity as new and not deleted, so a fresh object saves with the NEW
			// action unless a loader resets the flags.
			SetDefaultValue();
		}


		#endregion

		#region Copy constructor

		/// <summary>
		/// Copy constructor for CBReqOptionEntity
		/// </summary>
		/// <returns>CBReqOptionEntity</returns>
		public CBReqOptionEntity Copy()
		{
			// A shallow copy: the item collection reference is shared, so item changes made
			// through the copy also show through the original.
			CBReqOptionEntity loEntity = new CBReqOptionEntity();
			loEntity.OptionID = m_OptionID;
			loEntity.TypeCode = m_TypeCode;
			loEntity.OptionCode = m_OptionCode;
			loEntity.OptionCDesc = m_OptionCDesc;
			loEntity.OptionEDesc = m_OptionEDesc;
			loEntity.Note = m_Note;
			loEntity.LastEditDt = m_LastEditDt;
			loEntity.LastEditBy = m_LastEditBy;
			loEntity.ReqDesc = m_ReqDesc;
			loEntity.BReqOptionItems = m_BReqOptionItems;
			loEntity.IsNewAdded = m_IsNewAdded;
			loEntity.IsDeleted = m_IsDeleted;
			loEntity.AddedOrderNo = m_AddedOrderNo;
			loEntity.CallerLanguage = m_CallerLanguage;
			
			return loEntity;
		}

		#endregion




		#region save method
		/// <summary>
		/// add new or update one record in DB 
		/// </summary>
		/// <returns>true/false</returns>
		public bool Save(CDAL poDAL)
		{
			// Worked case: after Load, IsNewAdded is false, so setting IsDeleted to true makes
			// this action DELETE.
			string lsAction ="";
			CDAL tempDAL;
			
			if (IsNewAdded)
			{
				// The entity was created and then deleted before it was ever stored, so there is
				// nothing to write and Save reports success without touching the database.
				if (IsDeleted) return true;
				lsAction ="NEW";
			}
			else
			{
				if (IsDeleted) lsAction="DELETE";
				else lsAction ="EDIT";
			}
        
			// Only EDIT and DELETE demand a TypeCode; a NEW record with an empty TypeCode passes
			// this check. A null TypeCode would throw here, which SetDefaultValue and
			// DataFromSource prevent.
			if (lsAction != "NEW")
			{
				if (this.m_TypeCode.Length == 0)
				{
					throw new Exception(ClassName + ".Save:TypeCode can not be empty.");
				}
			}


			#region get DAL object
			// With no caller DAL this method owns the connection and the transaction. With a
			// caller DAL it neither commits nor closes, and leaves both to the caller.
			if (poDAL == null)
			{
				tempDAL = new CDAL();
				tempDAL.BeginTrans();
			}
			else
			{
				tempDAL = poDAL;
			}
			#endregion
        
			try
			{	
				if (lsAction == "DELETE")
				{

					tempDAL.CmdType=CmdType.StoredProcedure;
					// Deletes the option by its type and option codes, then deletes its detail
					// rows by m_OptionID. The second call depends on OptionID having been loaded.
					tempDAL.ExecNonQuery("BReqOptionSelDel_sp", "'" + "zh-tw" + "'","'" + "DELETE" + "'",CUtility.Quote(m_TypeCode),CUtility.Quote(m_OptionCode));
					tempDAL.ExecNonQuery("BReqOptionItemSelDel_sp", "'" + "zh-tw" + "'","'" + "DELETE_DETAIL" + "'",m_OptionID);
				}
				else
				{
					tempDAL.CmdType=CmdType.StoredProcedure;
					// The N prefix turns the description and note arguments into Unicode string
					// literals, provided ToSQL returns a quoted literal. lsAction tells the
					// procedure whether to insert or update.
					tempDAL.ExecNonQuery("BReqOptionNewEdt_sp", "'" + "zh-tw" + "'", lsAction, m_OptionID, CUtility.ToSQL(m_TypeCode,"STRING"), CUtility.ToSQL(m_OptionCode,"STRING"), "N" + CUtility.ToSQL(m_OptionCDesc,"STRING"), "N" + CUtility.ToSQL(m_OptionEDesc,"STRING"), "N" + CUtility.ToSQL(m_Note,"STRING"), CUtility.ToSQL(m_LastEditDt,"DATE"), CUtility.ToSQL(m_LastEditBy,"STRING"));

				}


				// Runs for every action, DELETE included. Each item gets tempDAL, so its writes
				// join this transaction and a failure in any item rolls back the parent write when
				// this method owns the transaction.
				if (m_BReqOptionItems !=null)
				{
					foreach(CBReqOptionItem loEntity in this.BReqOptionItems)
					{
						loEntity.Save(tempDAL);
					}
				}

				// Commits only a transaction this method began. A caller-supplied DAL is left open
				// and uncommitted.
				if (poDAL == null) 
				{
					tempDAL.CommitTrans();
					tempDAL.CloseConn();
				}

				return true;
			}
			catch(Exception ex)
			{
				if (poDAL == null)
				{
					tempDAL.RollbackTrans();
					tempDAL.CloseConn();
				}
				// Only the inner message is kept in the new exception. Because static fields bind
				// at compile time, ClassName here is the base value even when Save runs on a
				// CBReqOption.
				throw new Exception(ClassName + ".Save:" + ex.Message);
			}
		}

		#endregion


		#region Private methods
		private void SetDefaultValue()
		{
			// A new entity is marked as not yet stored, so Save chooses NEW.
			m_IsNewAdded =true;
			m_IsDeleted = false;
			
			// Empty strings rather than null let Save's TypeCode length check and the ToSQL calls
			// run on an unfilled entity. ReqDesc and CallerLanguage stay null, and LastEditDt
			// stays DateTime.MinValue.
			m_TypeCode = "";
			m_OptionCode="";
			m_OptionCDesc ="";
			m_OptionEDesc ="";
			m_Note = "";
			m_LastEditBy ="";
		}


		#endregion

		#region Public properties
		public int OptionID
		{
			get {return m_OptionID;} 
			set {m_OptionID = value;} 
		}
		public string TypeCode
		{
			get {return m_TypeCode;} 
			set {m_TypeCode = value;} 
		}
		public string OptionCode
		{
			get {return m_OptionCode;} 
			set {m_OptionCode = value;} 
		}
		public string OptionCDesc
		{
			get {return m_OptionCDesc;} 
			set {m_OptionCDesc = value;} 
		}
		public string OptionEDesc
		{
			get {return m_OptionEDesc;} 
			set {m_OptionEDesc = value;} 
		}

		public string Note
		{
			get {return m_Note;} 
			set {m_Note = value;} 
		}


		public DateTime LastEditDt
		{
			get {return m_LastEditDt;} 
			set {m_LastEditDt = value;} 
		}
		public string LastEditBy
		{
			get {return m_LastEditBy;} 
			set {m_LastEditBy = value;} 
		}
		public string ReqDesc
		{
			get {return m_ReqDesc;} 
			set {m_ReqDesc = value;} 
		}
		public CBReqOptionItems BReqOptionItems
		{
			get {return m_BReqOptionItems;} 
			set {m_BReqOptionItems = value;} 
		}
		public bool IsNewAdded
		{
			get { return m_IsNewAdded; }
			set { m_IsNewAdded = value; }
		}
		public bool IsDeleted
		{
			get { return m_IsDeleted; }
			set { m_IsDeleted = value; }
		}
		public int AddedOrderNo
		{
			get { return m_AddedOrderNo; }
			set { m_AddedOrderNo = value; }
		}
		public string CallerLanguage
		{
			get { return m_CallerLanguage; }
			set { m_CallerLanguage = value; }
		}
		#endregion

		public void DataFromSource(IDataReader pdr)
		{
			// A row read from the database counts as stored, so a later Save picks EDIT, or DELETE
			// if IsDeleted is then set.
			m_IsNewAdded = false;
			m_IsDeleted = false;
			// A database null OptionID becomes 0.
			m_OptionID = Convert.ToInt32(pdr["OptionID"]==DBNull.Value? 0:pdr["OptionID"]);
			// Null text columns become empty strings, and values are trimmed, so padded
			// fixed-width columns compare equal to unpadded codes in CBReqOptions.Find.
			m_TypeCode = pdr["TypeCode"]==DBNull.Value? string.Empty:pdr["TypeCode"].ToString().Trim();
			m_OptionCode = pdr["OptionCode"]==DBNull.Value? string.Empty:pdr["OptionCode"].ToString().Trim();
			m_OptionCDesc = pdr["OptionCDesc"]==DBNull.Value? string.Empty:pdr["OptionCDesc"].ToString().Trim();
			m_OptionEDesc = pdr["OptionEDesc"]==DBNull.Value? string.Empty:pdr["OptionEDesc"].ToString().Trim();

			m_Note = pdr["Note"]==DBNull.Value? string.Empty:pdr["Note"].ToString().Trim();


			// Convert.ToDateTime(null) returns DateTime.MinValue, so a null LastEditDt loads as
			// MinValue rather than failing.
			m_LastEditDt = Convert.ToDateTime(pdr["LastEditDt"]==DBNull.Value? (object) null:pdr["LastEditDt"]);
			m_LastEditBy = pdr["LastEditBy"]==DBNull.Value? string.Empty:pdr["LastEditBy"].ToString().Trim();

            // Every result set passed to this method must contain all the columns read here,
            // ReqDesc included, or the reader's indexer fails on the missing column.
            m_ReqDesc = pdr["ReqDesc"] == DBNull.Value ? string.Empty : pdr["ReqDesc"].ToString().Trim();
		}
	}
	#endregion


	#region CBReqOption
	/// <summary>
	/// Summary description for CBReqOption.
	/// </summary>
	[Serializable]
	public class CBReqOption : CBReqOptionEntity
	{
		/// <summary>local declaration for the Class.</summary>
		public static new readonly string ClassName = "CBReqOption";

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public CBReqOption()
		{
		}

		#endregion


		#region GetCount method
		/// <summary>
		/// GetCount method
		/// </summary>
		/// <returns>int</returns>
		public static int GetCount()
		{
            // The count is whatever ExecInt returns for the COUNT action.
            int lnCount = 0;
			CDAL tempDAL = null;
			try
			{

				tempDAL = new CDAL();
				tempDAL.CmdType = CmdType.StoredProcedure;
				lnCount = tempDAL.ExecInt("BReqOptionSelDel_sp", "'" + "zh-tw" + "'", "'" + "COUNT" + "'");
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".GetCount:Error occurred.-->" + ex.Message);
			}
			finally
			{
				// Closes the connection even when the call failed. The exception is rethrown with
				// a class-and-method prefix.
				tempDAL.CloseConn();
			}
			return lnCount;
		}
		#endregion

		#region Exists method
		/// <summary>
		/// Exists method
		/// </summary>
		public static bool Exists(string psTypeCode, string psOptionCode)
		{
			bool lbExists=false;
			CDAL tempDAL = null;
			try
			{

				tempDAL = new CDAL();
				tempDAL.CmdType = CmdType.StoredProcedure;
				// The result of the EXISTS action is turned into a bool by ExecBoolean.
				lbExists = tempDAL.ExecBoolean("BReqOptionSelDel_sp", "'" + "zh-tw" + "'", "'" + "EXISTS" + "'",CUtility.Quote(psTypeCode), CUtility.Quote(psOptionCode));
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".Exists:Error occurred.-->" + ex.Message);
			}
			finally
			{
				tempDAL.CloseConn();
			}
			return lbExists;
		}
		#endregion

		#region GetOptionID method
		/// <summary>
		/// Gets the option ID by type code and option code
		/// </summary>
		/// <param name="psTypeCode"></param>
		/// <param name="psOptionCode"></param>
		/// <returns>nOptionID</returns>
		public static int GetOptionID(string psTypeCode, string psOptionCode)
		{
			CDAL tempDAL =null;
			int nOptionID =0;
			try
			{
				tempDAL = new CDAL();
				tempDAL.CmdType = CmdType.StoredProcedure;
				// Looks up the option by its natural key, type code plus option code. What comes
				// back when there is no match depends on the procedure and ExecInt.
				nOptionID = tempDAL.ExecInt("BReqOptionSelDel_sp","'zh-tw'", "'GET_ID'", CUtility.Quote(psTypeCode), CUtility.Quote(psOptionCode));
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".GetOptionID:Error occurred.-->" + ex.Message);
			}
			finally 
			{
				tempDAL.CloseConn();
			}
			return nOptionID;
		}

		#endregion
		#region Load method
		/// <summary>
		/// load a record by TypeCode and OptionCode from DB
		/// </summary>
		/// <returns></returns>
		public bool Load( string psTypeCode, string psOptionCode)
		{
			IDataReader tdr=null;
			CDAL tempDAL = null;
			bool blnReturn = false;
			
			try
			{
				tempDAL = new CDAL();
				tempDAL.CmdType = CmdType.StoredProcedure;
				// Only the first row is read. If nothing matches, the method returns false and
				// leaves every field and flag as it was.
				tdr = tempDAL.ExecReader("BReqOptionSelDel_sp", "'" + "zh-tw" + "'","'" + "ONE" + "'",CUtility.Quote(psTypeCode), CUtility.Quote(psOptionCode));

				if (tdr.Read())
				{
					DataFromSource(tdr);
					blnReturn = true;
				}
				else
				{
					blnReturn = false;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".Load:Error occurred.-->" + ex.Message);
			}
			finally
			{
				if (tdr != null)
				{
					if (!tdr.IsClosed) tdr.Close();
					tdr.Dispose();
				}
				tempDAL.CloseConn();
			}
			return blnReturn;
		}
		/// <summary>
		/// Load
		/// </summary>
		/// <param name="pnOptionID"></param>
		/// <returns></returns>
		public bool Load(int pnOptionID)
		{
			IDataReader tdr=null;
			CDAL tempDAL = null;
			bool blnReturn = false;
			
			try
			{
				tempDAL = new CDAL();
				tempDAL.CmdType = CmdType.StoredProcedure;
				// Same lookup as the code-based Load, but by the numeric OptionID with the
				// ONE_BY_ID action.
				tdr = tempDAL.ExecReader("BReqOptionSelDel_sp", "'" + "zh-tw" + "'","'" + "ONE_BY_ID" + "'", pnOptionID);

				if (tdr.Read())
				{
					DataFromSource(tdr);
					blnReturn = true;
				}
				else
				{
					blnReturn = false;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".Load:Error occurred.-->" + ex.Message);
			}
			finally
			{
				if (tdr != null)
				{
					// The reader is closed before the connection so the CDAL is released without
					// an open reader attached.
					if (!tdr.IsClosed) tdr.Close();
					tdr.Dispose();
				}
				tempDAL.CloseConn();
			}
			return blnReturn;
		}

		#endregion

		#region LoadPage method
		/// <summary>
		/// LoadPage method
		/// </summary>
		/// <param name="pnPageIndex"></param>
		/// <param name="pnPageSize"></param>
		/// <returns></returns>
		public static CBReqOptions LoadPage(int pnPageIndex, int pnPageSize)
		{
			CBReqOption objOption;
			CBReqOptions listBReqOptions=null;
			IDataReader tdr=null;
			CDAL tempDAL = null;
			try
			{
				listBReqOptions = new CBReqOptions();
				tempDAL = new CDAL();
				tempDAL.CmdType = CmdType.StoredProcedure;
				// Paging is done by the procedure: the page index and page size go to it
				// unchanged, and every returned row becomes one CBReqOption.
				tdr = tempDAL.ExecReader("BReqOptionSelDel_sp","'" + "zh-tw" + "'","'" + "PAGE" + "'",pnPageIndex, pnPageSize);
				while (tdr.Read())
				{
					objOption = new CBReqOption();
					objOption.DataFromSource(tdr);
					listBReqOptions.Add(objOption);
					objOption = null;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".LoadPage:" + ex.Message);
			}
			finally
			{
				if (tdr != null)
				{
					if (!tdr.IsClosed) tdr.Close();
					tdr.Dispose();
				}
				tempDAL.CloseConn();
			}
			return listBReqOptions;
		}

		#endregion



		#region LoadBySql method
		/// <summary>
		/// LoadBySql method
		/// </summary>
		/// <param name="psSql"></param>
		/// <returns></returns>
		public static CBReqOptions LoadBySql(string psSql)
		{
			CBReqOption objOption;
			CBReqOptions listBReqOptions=null;
			IDataReader tdr=null;
			CDAL tempDAL = null;
			try
			{
				listBReqOptions = new CBReqOptions();
				tempDAL = new CDAL();
				// Text mode runs psSql as given. Its columns must match what DataFromSource reads.
				tempDAL.CmdType = CmdType.Text;
				tdr = tempDAL.ExecReader(psSql);
				while (tdr.Read())
				{
					objOption = new CBReqOption();
					objOption.DataFromSource(tdr);
					listBReqOptions.Add(objOption);
					objOption = null;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".LoadBySql:" + ex.Message);
			}
			finally
			{
				if (tdr != null)
				{
					if (!tdr.IsClosed) tdr.Close();
					tdr.Dispose();
				}
				tempDAL.CloseConn();
			}
			return listBReqOptions;
		}

		#endregion

		#region LoadAll method
		/// <summary>
		/// LoadAll method
		/// </summary>
		/// <returns></returns>
		public static CBReqOptions LoadAll()
		{
			CBReqOption objOption;
			CBReqOptions listBReqOptions=null;
			IDataReader tdr=null;
			CDAL tempDAL = null;
			try
			{
				listBReqOptions = new CBReqOptions();
				tempDAL = new CDAL();
				tempDAL.CmdType = CmdType.StoredProcedure;
				// The ALL action returns every option; an empty result gives an empty collection,
				// not null.
				tdr = tempDAL.ExecReader("BReqOptionSelDel_sp", "'" + "zh-tw" + "'","'" + "ALL" + "'");
				while (tdr.Read())
				{
					objOption = new CBReqOption();
					objOption.DataFromSource(tdr);
					listBReqOptions.Add(objOption);
					objOption = null;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".LoadAll:" + ex.Message);
			}
			finally
			{
				if (tdr != null)
				{
					if (!tdr.IsClosed) tdr.Close();
					tdr.Dispose();
				}
				tempDAL.CloseConn();
			}
			return listBReqOptions;
		}
		#endregion

		#region LoadDetail method
		/// <summary>
		/// LoadDetail method
		/// </summary>
		/// <returns></returns>
		public static CBReqOptions LoadDetail(string psTypeCode)
		{
			CBReqOption objOption;
			CBReqOptions listBReqOptions=null;
			IDataReader tdr=null;
			CDAL tempDAL = null;
			// The DAL is created before the try block, so a failure while creating it reaches the
			// caller without the LoadDetail prefix.
			tempDAL = new CDAL();
			tempDAL.CmdType = CmdType.StoredProcedure;
			try
			{
				listBReqOptions = new CBReqOptions();
				// Returns every option under one type code as entities. GetDetail below runs the
				// same DETAIL action.
				tdr = tempDAL.ExecReader("BReqOptionSelDel_sp", "'" + "zh-tw" + "'","'" + "DETAIL" + "'",CUtility.Quote(psTypeCode));
				while (tdr.Read())
				{
					objOption = new CBReqOption();
					objOption.DataFromSource(tdr);
					listBReqOptions.Add(objOption);
					objOption = null;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".LoadDetail:" + ex.Message);
			}
			finally
			{
				if (tdr != null)
				{
					if (!tdr.IsClosed) tdr.Close();
					tdr.Dispose();
				}
				tempDAL.CloseConn();
			}
			return listBReqOptions;
		}
		public static DataSet GetDetail(string psTypeCode)
		{
			DataSet ldsReqOption;
			CDAL tempDAL = null;
			try
			{
				tempDAL = new CDAL();
				tempDAL.CmdType = CmdType.StoredProcedure;
				// The same DETAIL query as LoadDetail, returned as an untyped DataSet.
				ldsReqOption = tempDAL.GetDataSet("BReqOptionSelDel_sp","'zh-tw'","'DETAIL'",CUtility.Quote(psTypeCode));
			
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".LoadDetail:" + ex.Message);
			}
			finally
			{
				tempDAL.CloseConn();
			}
			return ldsReqOption;
		}
		#endregion

		#region BReqOptionItem

		#region LoadBReqOptionItem
		/// <summary>
		/// LoadBReqOptionItem method
		/// </summary>
		/// <returns></returns>
		public bool LoadBReqOptionItem(int pnOptionID)
		{
			// Replaces any existing items with those found for this OptionID. It always returns
			// true, so an empty result cannot be told apart from success by the return value.
			this.BReqOptionItems = CBReqOptionItem.LoadDetail(pnOptionID);
			return true;
		}
		public bool LoadBReqOptionItem(string psTypeCode, string psOptionCode)
		{
			// Loads the items by the option's natural key instead of its id.
			this.BReqOptionItems = CBReqOptionItem.LoadDetail(psTypeCode, psOptionCode);
			return true;
		}

		/// <summary>
		/// LoadBReqOptionItem method
		/// </summary>
		/// <returns></returns>
		public bool LoadBReqOptionItem(string psTypeCode)
		{
			// Loads the items for every option under the type code, not just this entity's option.
			this.BReqOptionItems = CBReqOptionItem.LoadDetail(psTypeCode);
			return true;
		}
		#endregion

		#region Delete method
		public static bool Delete(CDAL poDAL, string psTypeCode, string psOptionCode)
		{
			bool blnResult =true;
			CDAL tempDAL;
			// Transaction ownership follows the same rule as Save: the transaction is begun,
			// committed, rolled back and the connection closed only when no DAL was passed in.
			if (poDAL == null)
			{
				tempDAL = new CDAL();
				tempDAL.BeginTrans();
			}
			else
			{
				tempDAL = poDAL;
			}
			try
			{
				tempDAL.CmdType = CmdType.StoredProcedure;
				CBReqOption loEntity = new CBReqOption();
				// Load opens its own connection, so this lookup of OptionID reads outside
				// tempDAL's transaction. If no option is found, the child delete is skipped.
				if (loEntity.Load(psTypeCode, psOptionCode))
				{
					// Child items are removed before the parent row, in the same transaction.
					CBReqOptionItem.DeleteDetail(tempDAL, loEntity.OptionID);
				}
				// The result of this DELETE call becomes the method's return value.
				blnResult = tempDAL.ExecBoolean("BReqOptionSelDel_sp", "'" + "zh-tw" + "'","'" + "DELETE" + "'",CUtility.Quote(psTypeCode), CUtility.Quote(psOptionCode));
				if (poDAL == null)
				{
					tempDAL.CommitTrans();
				}
			}
			catch(Exception ex)
			{
				if (poDAL == null)
				{
					tempDAL.RollbackTrans();
				}
				throw new Exception(ClassName + ".Delete:Error occurred.-->" + ex.Message);
			}
			finally
			{
				if (poDAL == null)
				{
					tempDAL.CloseConn();
				}
			}
			return blnResult;
		}

		#endregion

		#endregion
	}

    #endregion
}
