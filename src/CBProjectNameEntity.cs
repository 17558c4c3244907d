/*
 * Holds one project name record with change-tracking flags and writes it to the database through
 * stored procedures. The constructor sets empty strings and the "new" flag. DataFromSource loads a
 * reader row and marks the entity as existing. Save turns the IsNewAdded/IsDeleted pair into NEW,
 * EDIT or DELETE. It deletes by Code alone, or adds or edits by passing ID and the stored columns
 * to BProjectNameNewEdt_sp. With no CDAL passed, Save creates one and closes it when done. No
 * BeginTrans, CommitTrans or RollbackTrans call appears in this class.
 */
using System;
using System.Data;
using PelbeRiaDal;

namespace SystemBase
{    
    [Serializable] 
    public class CBProjectNameEntity
    {
        /// <summary>
        /// Prefix for every exception message Save builds, e.g. "CBProjectNameEntity.Save:Code can
        /// not be empty."
        /// </summary>
        public static readonly string ClassName = "CBProjectNameEntity";
        //Property
        private int m_ID = 0;
        private string m_SysType;
        /// <summary>
        /// SysTypeName is filled by DataFromSource and copied, but Save does not send it, so
        /// changing it does not reach the database through this class.
        /// </summary>
        private string m_SysTypeName;
        private string m_Code;
        private string m_CName;
        private string m_EName;
        private string m_Note;
        /// <summary>
        /// PM is sent by Save; PMName below, like SysTypeName, is only loaded and copied.
        /// </summary>
        private string m_PM;
        private string m_PMName;
        /// <summary>
        /// Not set by SetDefaultValue, so a new entity sends DateTime.MinValue through ToSQL unless
        /// the caller assigns a date first.
        /// </summary>
        private System.DateTime m_CreaDate;
        private System.DateTime m_LastEditDt;
        private string m_LastEditBy;
        /// <summary>
        /// The three KeyUser fields default to empty strings, are trimmed on load and are sent as
        /// the last three arguments to BProjectNameNewEdt_sp.
        /// </summary>
        private string m_KeyUserNO;
        private string m_KeyUserNotes;
        private string m_KeyUserTel;

        //Define		
        private bool m_IsNewAdded = true;
        private bool m_IsDeleted = false;
        private int m_AddedOrderNo = 0;
        private string m_CallerLanguage ;

        /// <summary>
        /// Sent as the third argument of BProjectNameNewEdt_sp for both NEW and EDIT, but DELETE
        /// does not send it, since that call is keyed by Code alone.
        /// </summary>
        public int ID
        {
            get { return this.m_ID; }
            set { this.m_ID = value; }
        }

        public string SysType
        {
            get { return this.m_SysType; }
            set { this.m_SysType = value; }
        }
		public string SysTypeName
        {
            get { return this.m_SysTypeName; }
            set { this.m_SysTypeName = value; }
        }
        public string Code
        {
            get { return this.m_Code; }
            set { this.m_Code = value; }
        }

        public string CName
        {
            get { return this.m_CName; }
            set { this.m_CName = value; }
        }

        public string EName
        {
            get { return this.m_EName; }
            set { this.m_EName = value; }
        }

        public string Note
        {
            get { return this.m_Note; }
            set { this.m_Note = value; }
        }

        public string PM
        {
            get { return this.m_PM; }
            set { this.m_PM = value; }
        }
		public string PMName
        {
            get { return this.m_PMName; }
            set { this.m_PMName = value; }
        }

        public System.DateTime CreaDate
        {
            get { return this.m_CreaDate; }
            set { this.m_CreaDate = value; }
        }

        public System.DateTime LastEditDt
        {
            get { return this.m_LastEditDt; }
            set { this.m_LastEditDt = value; }
        }

        public string LastEditBy
        {
            get { return this.m_LastEditBy; }
            set { this.m_LastEditBy = value; }
        }

        public string KeyUserNO
        {
            get { return this.m_KeyUserNO; }
            set { this.m_KeyUserNO = value; }
        }

        public string KeyUserNotes
        {
            get { return this.m_KeyUserNotes; }
            set { this.m_KeyUserNotes = value; }
        }

        public string KeyUserTel
        {
            get { return this.m_KeyUserTel; }
            set { this.m_KeyUserTel = value; }
        }

        public bool IsNewAdded
        {
            get { return this.m_IsNewAdded; }
            set { this.m_IsNewAdded = value;}
        }
        
        public bool IsDeleted
        {
            get { return this.m_IsDeleted; }
            set { this.m_IsDeleted = value; }
        }

        public int AddedOrderNo
        {
            get { return this.m_AddedOrderNo; }
            set { this.m_AddedOrderNo = value; }
        }

        public string CallerLanguage
        {
            get { return this.m_CallerLanguage; }
            set { this.m_CallerLanguage = value; }
        }

        public CBProjectNameEntity()
        {
            // SetDefaultValue leaves ID at 0 and both dates at DateTime.MinValue.
            this.SetDefaultValue();
        }

        /// <summary>
        /// Every field here is a string, int, bool or DateTime, so unlike the area entity's Copy,
        /// the copy shares no mutable object with the original.
        /// </summary>
        public CBProjectNameEntity Copy()
        {
            CBProjectNameEntity oCBProjectNameEntity = new CBProjectNameEntity();
            oCBProjectNameEntity.ID = this.ID;
            oCBProjectNameEntity.SysType = this.SysType;
            oCBProjectNameEntity.SysTypeName = this.SysTypeName;			
            oCBProjectNameEntity.Code = this.Code;
            oCBProjectNameEntity.CName = this.CName;
            oCBProjectNameEntity.EName = this.EName;
            oCBProjectNameEntity.Note = this.Note;
            oCBProjectNameEntity.PM = this.PM;
            oCBProjectNameEntity.PMName = this.PMName;
            oCBProjectNameEntity.CreaDate = this.CreaDate;
            oCBProjectNameEntity.LastEditDt = this.LastEditDt;
            oCBProjectNameEntity.LastEditBy = this.LastEditBy;
            oCBProjectNameEntity.KeyUserNO = this.KeyUserNO;
            oCBProjectNameEntity.KeyUserNotes = this.KeyUserNotes;
            oCBProjectNameEntity.KeyUserTel = this.KeyUserTel;
            oCBProjectNameEntity.IsNewAdded = this.IsNewAdded;
            oCBProjectNameEntity.IsDeleted = this.IsDeleted;
            oCBProjectNameEntity.AddedOrderNo = this.AddedOrderNo;
            oCBProjectNameEntity.CallerLanguage = this.CallerLanguage;
            return oCBProjectNameEntity;
        }
        
        public bool Save(PelbeRiaDal.CDAL poDAL)
        {
            string lsAction = "";
            PelbeRiaDal.CDAL loDAL;
            // Flags to action: new and deleted returns true at once without a DAL, since the row
            // was never stored; new gives NEW; existing and deleted gives DELETE; existing gives
            // EDIT.
            if(this.IsNewAdded)
            {
                if(this.IsDeleted) return true;
                else lsAction = "NEW";
            }
            else
            {
                if(this.IsDeleted) lsAction = "DELETE";
                else lsAction = "EDIT";
            }

            // Only EDIT and DELETE need Code, so a NEW row may go out with an empty Code. The
            // check is outside the try, so its message is not prefixed twice; a null Code set
            // through the property throws NullReferenceException here.
            if(lsAction != "NEW")
            {
                if(this.m_Code.Length == 0)
                {
                    throw new Exception(ClassName + ".Save:Code can not be empty.");
                }
            }

            //Check parameters
            if(poDAL == null)
            {
                // An owned DAL is only closed later. Each procedure call runs on that connection
                // with no transaction calls made here.
                loDAL = new PelbeRiaDal.CDAL();
            }
            else
            {
                loDAL = poDAL;
            }

            try
            {
                // DELETE sends only the quoted Code to BProjectNameSelDel_sp. In the else branch,
                // the argument order must match BProjectNameNewEdt_sp, with ID third, and only
                // CName and Note get the "N" prefix.
                if(lsAction == "DELETE")
                {
                    //Delete
                    loDAL.CmdType = PelbeRiaDal.CmdType.StoredProcedure;                
                
                    //Delete BProjectNameEntity
                    loDAL.ExecNonQuery("BProjectNameSelDel_sp", new object[] {
                    "'" + "zh-tw" + "'",
                    "'" + "DELETE" + "'",
                    PelbeRiaDal.CUtility.Quote(this.m_Code)});
                }
                else
                {
                    //Edit
                    loDAL.CmdType = PelbeRiaDal.CmdType.StoredProcedure;                
                    
                    //Add or Edit BProjectNameEntity
                    loDAL.ExecNonQuery("BProjectNameNewEdt_sp", new object[] {
                    "'" + "zh-tw" + "'",
                    lsAction,
                    this.m_ID,
                    (PelbeRiaDal.CUtility.ToSQL(this.m_SysType, "STRING") + ""),
                    (PelbeRiaDal.CUtility.ToSQL(this.m_Code, "STRING") + ""),
                    ("N" + PelbeRiaDal.CUtility.ToSQL(this.m_CName, "STRING") + ""),
                    ("" + PelbeRiaDal.CUtility.ToSQL(this.m_EName, "STRING") + ""),
                    ("" + PelbeRiaDal.CUtility.ToSQL(this.m_PM, "STRING") + ""),
                    ("N" + PelbeRiaDal.CUtility.ToSQL(this.m_Note, "STRING") + ""),
                    ("" + PelbeRiaDal.CUtility.ToSQL(this.m_CreaDate, "DATE") + ""),
                    ("" + PelbeRiaDal.CUtility.ToSQL(this.m_LastEditDt, "DATE") + ""),
                    ("" + PelbeRiaDal.CUtility.ToSQL(this.m_LastEditBy, "STRING") + ""),
                    ("" + PelbeRiaDal.CUtility.ToSQL(this.m_KeyUserNO, "STRING") + ""),
                    ("" + PelbeRiaDal.CUtility.ToSQL(this.m_KeyUserNotes, "STRING") + ""),
                    ("" + PelbeRiaDal.CUtility.ToSQL(this.m_KeyUserTel, "STRING") + "")});
                }

                // A caller-supplied DAL stays open, so the caller can run more saves on it and
                // close it.
                if(poDAL == null)
                {
                    loDAL.CloseConn();
                }
                
                return true;
            }
            catch(Exception ex)
            {
                // An owned DAL is closed on failure too, so a failed save does not leave its
                // connection open.
                if(poDAL == null)
                {
                      loDAL.CloseConn();
                }
                // Only the message is kept; the original exception is not attached as
                // InnerException.
                throw new Exception(ClassName + ".Save:" + ex.Message);
            }
        }
        
        /// <summary>
        /// ID, CreaDate and LastEditDt are not set here and keep their field defaults.
        /// </summary>
        private void SetDefaultValue()
        {
            this.m_IsNewAdded = true;
            this.m_IsDeleted = false;
            m_SysType = "";
            m_SysTypeName = "";
            m_Code = "";
            m_CName = "";
            m_EName = "";
            m_Note = "";
            m_PM = "";
            m_PMName = "";
            m_LastEditBy = "";
            m_KeyUserNO = "";
            m_KeyUserNotes = "";
            m_KeyUserTel = "";
        }

        public void DataFromSource(IDataReader pdr)
        {
            // A loaded row counts as existing, so the next Save runs EDIT unless IsDeleted is set.
            m_IsNewAdded = false;
            m_IsDeleted = false;
            // A DBNull ID becomes 0, the same as a fresh entity.
            m_ID = Convert.ToInt32((Convert.IsDBNull(pdr["ID"]))? 0 : pdr["ID"]);
            m_SysType = (Convert.IsDBNull(pdr["SysType"]))? string.Empty : pdr["SysType"].ToString().Trim();
			m_SysTypeName = (Convert.IsDBNull(pdr["SysTypeName"]))? string.Empty : pdr["SysTypeName"].ToString().Trim();
            m_Code = (Convert.IsDBNull(pdr["Code"]))? string.Empty : pdr["Code"].ToString().Trim();
            m_CName = (Convert.IsDBNull(pdr["CName"]))? string.Empty : pdr["CName"].ToString().Trim();
            m_EName = (Convert.IsDBNull(pdr["EName"]))? string.Empty : pdr["EName"].ToString().Trim();
            m_Note = (Convert.IsDBNull(pdr["Note"]))? string.Empty : pdr["Note"].ToString().Trim();
            m_PM = (Convert.IsDBNull(pdr["PM"]))? string.Empty : pdr["PM"].ToString().Trim();
			m_PMName = (Convert.IsDBNull(pdr["PMName"]))? string.Empty : pdr["PMName"].ToString().Trim();
            // DBNull dates become DateTime.MinValue through Convert.ToDateTime(null), and an EDIT
            // of that row then sends MinValue back.
            m_CreaDate = Convert.ToDateTime((Convert.IsDBNull(pdr["CreaDate"]))? null : pdr["CreaDate"]);
            m_LastEditDt = Convert.ToDateTime((Convert.IsDBNull(pdr["LastEditDt"]))? null : pdr["LastEditDt"]);
            m_LastEditBy = (Convert.IsDBNull(pdr["LastEditBy"]))? string.Empty : pdr["LastEditBy"].ToString().Trim();
            m_KeyUserNO = (Convert.IsDBNull(pdr["KeyUserNO"]))? string.Empty : pdr["KeyUserNO"].ToString().Trim();
            m_KeyUserNotes = (Convert.IsDBNull(pdr["KeyUserNotes"]))? string.Empty : pdr["KeyUserNotes"].ToString().Trim();
            // Like the other strings, a DBNull value becomes empty and any other value is trimmed.
            m_KeyUserTel = (Convert.IsDBNull(pdr["KeyUserTel"]))? string.Empty : pdr["KeyUserTel"].ToString().Trim();
        }
    }
}
