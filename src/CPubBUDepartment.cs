/*
 * Maps one business-unit/department pairing row to an object and moves it to and from the database
 * through CDAL calls to two stored procedures. Load and LoadBySql fill objects through
 * DataFromSource, which marks them as existing rows, while a freshly constructed object starts
 * marked as newly added. Save reads the IsNewAdded and IsDeleted flags to choose a NEW, EDIT or
 * DELETE action, and can run on a caller's CDAL so several saves share one connection. The static
 * Exists and Delete calls each create their own CDAL and close it in a finally block.
 */
using System;
using System.Data;
using PelbeRiaDal;

namespace SystemBase{
	[Serializable]
	public class CPubBUDepartment {
		public static readonly string ClassName= "CPubBUDepartment";
		
		
		private string m_BUID;
		private string m_DEPTNO;
		private DateTime m_CreaDate;
		private string m_CreaEmp;
		/// <summary>
		/// True until the object is filled from a data row; together with m_IsDeleted it decides
		/// which action Save sends.
		/// </summary>
		private bool m_IsNewAdded;
		private bool m_IsDeleted;
		/// <summary>
		/// Sequence number set by whatever collection holds the object; Save does not send it to
		/// the database.
		/// </summary>
		private int m_AddedOrderNo;
		/// <summary>
		/// The procedure calls in this class pass the literal 'zh-tw' as their language argument,
		/// not this value.
		/// </summary>
		private string m_CallerLanguage;

		/// <summary>
		/// Reassigned on every read of PubBU, so it holds the last result rather than serving as a
		/// cache.
		/// </summary>
		private CPubBU m_PubBU;	
			
			
			
		public string BUID {
			get{ return m_BUID;}
			set{ m_BUID = value;}
		}
		
		public string DEPTNO {
			get{ return m_DEPTNO;}
			set{ m_DEPTNO = value;}
		}
		
		public DateTime CreaDate {
			get{ return m_CreaDate;}
			set{ m_CreaDate = value;}
		}
		
		public string CreaEmp {
			get{ return m_CreaEmp;}
			set{ m_CreaEmp = value;}
		}
		
		public bool IsNewAdded
		{
			get {return m_IsNewAdded;}
			set {m_IsNewAdded = value;}
		}
		public bool IsDeleted
		{
			get {return m_IsDeleted;}
			set {m_IsDeleted = value;}
		}
		public int AddedOrderNo
		{
			get {return m_AddedOrderNo;}
			set {m_AddedOrderNo = value;}
		}

		public string CallerLanguage
		{
			get {return m_CallerLanguage;}
			set {m_CallerLanguage = value;}
		}

		public CPubBU PubBU
		{
			// Queries the database on each read. An empty BUID, or a BUID for which CPubBU.Exists
			// is false, gives null; otherwise a new CPubBU is built. Two reads therefore return
			// two different instances.
			get {
				if (m_BUID!="") {
					if(CPubBU.Exists(BUID))
						m_PubBU = new CPubBU(m_BUID);
					else
						m_PubBU=null;
				}
				else
				{
					m_PubBU = null;
				}
				return m_PubBU;
			}
		}

		public CPubBUDepartment() 
		{
			// Leaves the object flagged as new with empty key strings, so a Save without Load
			// inserts.
			SetDefaultValue();
		}

		public CPubBUDepartment Copy()
		{
			// Copies the state flags too, so a copy of a loaded row saves as EDIT. m_PubBU is not
			// copied because PubBU rebuilds it when read.
			CPubBUDepartment obj = new CPubBUDepartment();
			
			obj.BUID = m_BUID;
			obj.DEPTNO = m_DEPTNO;
			obj.CreaDate = m_CreaDate;
			obj.CreaEmp = m_CreaEmp;
			obj.IsNewAdded = m_IsNewAdded;
			obj.IsDeleted = m_IsDeleted;
			obj.AddedOrderNo = m_AddedOrderNo;
			obj.CallerLanguage = m_CallerLanguage;

			return obj;
		}
		
		public static bool Exists(string psBUID, string psDEPTNO)
		{
			bool bExists = false;
			
			CDAL dal = null;
			
			try
			{
				
				dal = new CDAL();				
                dal.CmdType = CmdType.StoredProcedure;
                // Both keys are quoted with CUtility.Quote and sent with the 'EXISTS' action; the
                // procedure's answer comes back as a bool.
                bExists = dal.ExecBoolean("PubBUDepartmentSelDel_sp", "'zh-tw'", "'EXISTS'", CUtility.Quote(psBUID), CUtility.Quote(psDEPTNO));
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".Exists:Error occurred.-->" + e.Message);			}
			finally
			{
				dal.CloseConn();
			}
			return bExists;	
		}		

		public bool Load(string psBUID, string psDEPTNO)
		{
			
			IDataReader dr = null;
			CDAL dal = null;
			bool bIsLoaded = false;

			try
			{
				dal = new CDAL();				
			
				dal.CmdType = CmdType.StoredProcedure;
			    dr = dal.ExecReader("PubBUDepartmentSelDel_sp", "'zh-tw'", "'ONE'", CUtility.Quote(psBUID), CUtility.Quote(psDEPTNO));
             
				// Only the first row is read. With no row, false is returned and the fields keep
				// their previous values.
				if (dr.Read()) {
					DataFromSource(dr);
					bIsLoaded = true;
				}
				else {
					bIsLoaded = false;
				}								
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".Load:Error occurred.-->" + e.Message);
			}
			finally
			{
				// The reader is closed and disposed before the connection is closed.
				if (dr != null)
				{
					if (!dr.IsClosed) dr.Close();
					dr.Dispose();
				}
				dal.CloseConn();
			}
			return bIsLoaded;

		}		
		
		public static CPubBUDepartments LoadBySql(string psSql)
		{
			CPubBUDepartment obj;
			CPubBUDepartments objs = null;
			IDataReader dr = null;
			CDAL dal = null;
			try
			{

				objs = new CPubBUDepartments();
				dal = new CDAL();				

				// The text is run as a raw SQL command, so each returned row must carry the BUID,
				// DEPTNO, CreaDate and CreaEmp columns that DataFromSource reads. No rows gives an
				// empty collection, not null.
				dal.CmdType = CmdType.Text;
				dr = dal.ExecReader(psSql);

				while (dr.Read()) {
					obj = new CPubBUDepartment();
					obj.DataFromSource(dr);
					objs.Add(obj);
					obj = null;
				}   
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".LoadBySql:" + e.Message);
			}
			finally
			{
				if (dr != null)
				{
					if (!dr.IsClosed) dr.Close();
					dr.Dispose();
				}
				dal.CloseConn();
			}
			return objs;
		}
		public bool Save(CDAL poDAL)
		{
			string lsActionType = "";
			CDAL dal;
			
			// An object both added and deleted in memory never reached the database, so Save
			// reports success without any call.
			if (IsNewAdded) {
				if (IsDeleted) {
					return true;
				}
				else {
					lsActionType = "NEW";
				}
			}else {
				if (IsDeleted) {
					lsActionType = "DELETE";
				}
				else {
					lsActionType = "EDIT";
				}
			}
			
			// EDIT and DELETE need BUID to find the row; NEW skips this check.
			if (lsActionType != "NEW") {
				if (m_BUID.Length==0) {					
					throw new Exception(ClassName + ".Save:BUID can not be empty.");
				}					
			}
			// With a caller's CDAL the connection stays open for the caller. Only a CDAL created
			// here is closed, on success and on failure alike.
			bool bIsSelfDAL = (poDAL == null);
			if (bIsSelfDAL) {
				dal = new CDAL();
			}
			else {
				dal = poDAL;	//use given dal
			}					
			try
			{
				if (lsActionType == "DELETE") {
					dal.CmdType = CmdType.StoredProcedure;
					dal.ExecNonQuery("PubBUDepartmentSelDel_sp", "'zh-tw'", "'DELETE'", CUtility.Quote(m_BUID), CUtility.Quote(m_DEPTNO));
				}
				else {					            
					dal.CmdType = CmdType.StoredProcedure;
				    // Values go through CUtility.ToSQL with a type tag here, not CUtility.Quote.
				    // The flags are left unchanged after a successful save, so calling Save again
				    // repeats the same action.
				    dal.ExecNonQuery("PubBUDepartmentNewEdt_sp", "'zh-tw'", lsActionType, CUtility.ToSQL(m_BUID,"STRING"), CUtility.ToSQL(m_DEPTNO,"STRING"), CUtility.ToSQL(m_CreaDate,"DATE"), CUtility.ToSQL(m_CreaEmp   ,"STRING"));
                    
				}

				if (bIsSelfDAL)
				{
					dal.CloseConn();
				}
					
				return true;
			}
			catch (Exception e)
			{
				if (bIsSelfDAL)
				{
					dal.CloseConn();
				}				
				throw new Exception(ClassName + ".Save:" + e.Message);
			}		
		}
		
		public static bool Delete(string psLUpBy, string psBUID)
		{
			// An empty BUID is rejected before any connection is opened.
			if (psBUID.Length==0) throw new Exception(ClassName + ".Delete:BUID can not be empty.");
			
			CDAL dal = null;
			
			try
			{
				dal = new CDAL();
				dal.CmdType = CmdType.StoredProcedure;
                // Only the BUID is sent to the DELETE action, whereas Save's delete also sends
                // DEPTNO.
                dal.ExecNonQuery("PubBUDepartmentSelDel_sp", "'zh-tw'", "'DELETE'", CUtility.Quote(psBUID));
			}
			catch (Exception e)
			{				
				throw new Exception(ClassName + ".Delete:" + e.Message);
			}
			finally
			{				
				dal.CloseConn();
			}
			return true;
		}
	
		private void SetDefaultValue()
		{
			m_IsNewAdded = true;
			m_IsDeleted = false;
			m_BUID = "";
			m_DEPTNO = "";
			// CreaDate is not set here and so stays at DateTime.MinValue until loaded or assigned.
			m_CreaEmp = "";
		}
			
		public void DataFromSource(IDataReader pdr)
		{
			// Marks the object as an existing row so a later Save performs EDIT or DELETE.
			m_IsNewAdded = false;
			m_IsDeleted = false;
			// Null strings become empty strings, and the other values are trimmed of surrounding
			// spaces.
			m_BUID = pdr["BUID"] == DBNull.Value ? string.Empty : pdr["BUID"].ToString().Trim();
			m_DEPTNO = pdr["DEPTNO"] == DBNull.Value ? string.Empty : pdr["DEPTNO"].ToString().Trim();
			// A null CreaDate becomes DateTime.MinValue, because Convert.ToDateTime(null) returns
			// that value.
			m_CreaDate = Convert.ToDateTime(pdr["CreaDate"] == DBNull.Value ? null : pdr["CreaDate"]);
			m_CreaEmp = pdr["CreaEmp"] == DBNull.Value ? string.Empty : pdr["CreaEmp"].ToString().Trim();
		}
	}
}
