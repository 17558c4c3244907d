/*
 * Holds one notice's column values plus state flags that tell Save what to do. A fresh instance is
 * marked new by SetDefaultValue, DataFromSource marks it as existing, and callers set IsDeleted to
 * request removal. Save then chooses to insert, edit, delete or do nothing, and calls
 * NoticeNewEdt_sp or NoticeSelDel_sp on its own or a borrowed CDAL.
 */
using System;
using System.Data;
using PelbeRiaDal;


namespace SystemBase
{
    /// <summary>
    /// CNoticeEntity entity class
    /// </summary>
    [Serializable]
    public class CNoticeEntity
    {

		//Construtor
		public CNoticeEntity()
		{
			SetDefaultValue();
		}
	
		//Methods
		public CNoticeEntity Copy()
		{
            CNoticeEntity oObj = new CNoticeEntity();
			oObj.RowGuid = m_RowGuid;
			oObj.Title = m_Title;
			oObj.Content = m_Content;
			oObj.AttachmentPath = m_AttachmentPath;
			oObj.ValidDays = m_ValidDays;
			oObj.StatusID = m_StatusID;
			oObj.CreaEmp = m_CreaEmp;
			oObj.CreaDate = m_CreaDate;
			oObj.NewCode = m_NewCode;
			oObj.IsNewAdded = m_IsNewAdded;
			oObj.IsDeleted = m_IsDeleted;
			oObj.AddedOrderNo = m_AddedOrderNo;
			oObj.CallerLanguage = m_CallerLanguage;
			return oObj;
		}

		public bool Save(CDAL poDAL)
		{
			string sState = "";
			
			//decide the action
			if(this.IsNewAdded)
			{
				if(this.IsDeleted)
                    return true;//not need to save
				else
					sState = "NEW";
			}
			else
			{
				if(this.IsDeleted)
					sState = "DELETE";
				else 
					sState = "EDIT";
			}
			// Edits and deletes need the key, so an empty RowGuid throws here before any
			// connection exists; NEW skips this check.
			if(sState != "NEW")
			{
				if(m_RowGuid.Length == 0)
				{
					throw new Exception(ClassName + ".Save:RowGuid can not be empty.");
				}
			}
				
			CDAL oDAL;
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
				if(sState == "DELETE")
				{
					oDAL.CmdType = CmdType.StoredProcedure;
					oDAL.ExecNonQuery("NoticeSelDel_sp", "'zh-tw'", "'DELETE'", CUtility.Quote(m_RowGuid));
				}
				else 
				{
					oDAL.CmdType = CmdType.StoredProcedure;
					// sState, NEW or EDIT, goes to NoticeNewEdt_sp so one procedure both inserts
					// and updates; only Title, Content and AttachmentPath get an N prefix before
					// their converted text.
					oDAL.ExecNonQuery("NoticeNewEdt_sp"
						, "'zh-tw'"
						, sState
						, CUtility.ToSQL( m_RowGuid, "STRING")
						, "N" + CUtility.ToSQL( m_Title, "STRING")
						, "N" + CUtility.ToSQL( m_Content, "STRING")
						, "N" + CUtility.ToSQL( m_AttachmentPath, "STRING")
						, m_ValidDays
						, CUtility.BoolToInt( m_StatusID)
						, CUtility.ToSQL( m_CreaEmp, "STRING")
						, CUtility.ToSQL( m_CreaDate, "DATE")
						, CUtility.ToSQL( m_NewCode, "STRING")
						);
				}
				// On both the success and the error path the connection is closed only when
				// created here; a borrowed CDAL stays open for the caller.
				if(poDAL == null)
				{
					oDAL.CloseConn();
				}
				return true;
			}
			catch (Exception e)
			{
				if(poDAL == null)
				{
					oDAL.CloseConn();
				}
				throw new Exception(ClassName + ".Save:" + e.Message);
			}
		}

		/// <summary>
		/// A fresh object is new and not deleted with empty strings, so Save's RowGuid check sees
		/// an empty key; ValidDays, StatusID and CreaDate keep their type defaults of 0, false and
		/// DateTime.MinValue.
		/// </summary>
		private void SetDefaultValue()
		{
			m_IsNewAdded = true;
			m_IsDeleted = false;
		m_RowGuid = "";
		m_Title = "";
		m_Content = "";
		m_AttachmentPath = "";
		m_CreaEmp = "";
		}

		public void DataFromSource(IDataReader pdr)
		{
			// Loaded rows are existing records, so a later Save edits or deletes rather than
			// inserts.
			m_IsNewAdded = false;
			m_IsDeleted = false;
			// Text columns map null to an empty string and are trimmed, e.g. " abc " becomes
			// "abc".
			m_RowGuid = pdr["RowGuid"]==System.DBNull.Value ? string.Empty : pdr["RowGuid"].ToString().Trim();
			m_Title = pdr["Title"]==System.DBNull.Value ? string.Empty : pdr["Title"].ToString().Trim();
			m_Content = pdr["Content"]==System.DBNull.Value ? string.Empty : pdr["Content"].ToString().Trim();
			m_AttachmentPath = pdr["AttachmentPath"]==System.DBNull.Value ? string.Empty : pdr["AttachmentPath"].ToString().Trim();
			m_ValidDays = Convert.ToInt32(pdr["ValidDays"]==System.DBNull.Value ? 0 : pdr["ValidDays"]);
			// A null StatusID becomes false through Convert.ToBoolean(0); a stored 1 becomes true.
			m_StatusID = Convert.ToBoolean(pdr["StatusID"]==System.DBNull.Value ? 0 : pdr["StatusID"]);
			m_CreaEmp = pdr["CreaEmp"]==System.DBNull.Value ? string.Empty : pdr["CreaEmp"].ToString().Trim();
			// Convert.ToDateTime(null) returns DateTime.MinValue, so a null CreaDate reads as that
			// value.
			m_CreaDate = Convert.ToDateTime(pdr["CreaDate"]==System.DBNull.Value ? null : pdr["CreaDate"]);
			// NewCode starts equal to the loaded key and is sent to NoticeNewEdt_sp as its own
			// argument beside RowGuid.
			m_NewCode = m_RowGuid;
		}
		
        #region  Private fields
		private string m_RowGuid;
		private string m_Title;
		private string m_Content;
		private string m_AttachmentPath;
		private int m_ValidDays;
		private bool m_StatusID;
		private string m_CreaEmp;
		private DateTime m_CreaDate;
		#endregion
	    #region  Properties
	    public string RowGuid
	    {
	        get{return m_RowGuid;}
	        set{m_RowGuid = value;}
	    }
		
	    public string Title
	    {
	        get{return m_Title;}
	        set{m_Title = value;}
	    }
		
	    public string Content
	    {
	        get{return m_Content;}
	        set{m_Content = value;}
	    }
		
	    public string AttachmentPath
	    {
	        get{return m_AttachmentPath;}
	        set{m_AttachmentPath = value;}
	    }
		
	    public int ValidDays
	    {
	        get{return m_ValidDays;}
	        set{m_ValidDays = value;}
	    }
		
	    public bool StatusID
	    {
	        get{return m_StatusID;}
	        set{m_StatusID = value;}
	    }
		
	    public string CreaEmp
	    {
	        get{return m_CreaEmp;}
	        set{m_CreaEmp = value;}
	    }
		
	    public DateTime CreaDate
	    {
	        get{return m_CreaDate;}
	        set{m_CreaDate = value;}
	    }
		
        #endregion

        #region  State fields and properties
        private string m_NewCode ;
        public string NewCode
        {
            get{return m_NewCode;}
            set{m_NewCode = value;}
        }

        private bool m_IsNewAdded;
        public bool IsNewAdded
        {
            get{return m_IsNewAdded;}
            set{m_IsNewAdded = value;}
        }

        private bool m_IsDeleted;
        public bool IsDeleted
        {
            get{return m_IsDeleted;}
            set{m_IsDeleted = value;}
        }

        /// <summary>
        /// Written by CNotices on every Add or Insert, overwriting any earlier stamp.
        /// </summary>
        private int m_AddedOrderNo;
        public int AddedOrderNo
        {
            get{return m_AddedOrderNo;}
            set{m_AddedOrderNo = value;}
        }
        
        private string m_CallerLanguage;
        public string CallerLanguage
        {
            get{return m_CallerLanguage;}
            set{m_CallerLanguage = value;}
        }
        #endregion
        public static readonly string ClassName = "CNoticeEntity";
    }
}
