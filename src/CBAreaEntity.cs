/*
 * Holds one area record's columns plus change-tracking flags and writes it to the database through
 * stored procedures. A new instance starts with empty strings and the "new" flag set.
 * DataFromSource fills the instance from a reader row and marks it as existing. Save turns the
 * IsNewAdded/IsDeleted pair into NEW, EDIT or DELETE, runs the matching procedure, then calls Save
 * on each child in BFactorys with the same CDAL. If no CDAL is passed, Save creates one, calls
 * BeginTrans on it, and itself commits or rolls back and closes it; a CDAL passed in is left for
 * the caller to finish.
 */
using System;
using System.Data;
using PelbeRiaDal;

namespace SystemBase
{    
    [Serializable] 
    public class CBAreaEntity
    {
        /// <summary>
        /// Prefix for every exception message Save builds, e.g. "CBAreaEntity.Save:AreaCode can not
        /// be empty."
        /// </summary>
        public static readonly string ClassName = "CBAreaEntity";
        //Property
        private string m_AreaCode;
        private string m_AreaCName;
        private string m_AreaEName;
        private string m_Note;
        private string m_LastEditBy;
        private System.DateTime m_LastEditDt;
        /// <summary>
        /// DataFromSource also stores 0 when the RowID column is DBNull; Save passes this value as
        /// the last argument to BAreaNewEdt_sp.
        /// </summary>
        private int m_RowID = 0;
        /// <summary>
        /// When null, Save skips the child loop. Copy hands the same instance to the copy.
        /// </summary>
        private CBFactorys m_BFactorys = null;

        //Define		
        private bool m_IsNewAdded = true;
        /// <summary>
        /// Read together with m_IsNewAdded by Save to choose the action, so setting it on a loaded
        /// entity turns the next Save into a DELETE.
        /// </summary>
        private bool m_IsDeleted = false;
        private int m_AddedOrderNo = 0;
        private string m_CallerLanguage ;

        public string AreaCode
        {
            get { return this.m_AreaCode; }
            set { this.m_AreaCode = value; }
        }

        public string AreaCName
        {
            get { return this.m_AreaCName; }
            set { this.m_AreaCName = value; }
        }

        public string AreaEName
        {
            get { return this.m_AreaEName; }
            set { this.m_AreaEName = value; }
        }

        public string Note
        {
            get { return this.m_Note; }
            set { this.m_Note = value; }
        }
        
        public string LastEditBy
        {
            get { return this.m_LastEditBy; }
            set { this.m_LastEditBy = value; }
        }

        public System.DateTime LastEditDt
        {
            get { return this.m_LastEditDt; }
            set { this.m_LastEditDt = value; }
        }

        public int RowID
        {
            get { return this.m_RowID; }
            set { this.m_RowID = value; }
        }

        public CBFactorys BFactorys
        {
            get { return this.m_BFactorys; }
            set { this.m_BFactorys = value; }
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

        public CBAreaEntity()
        {
            // SetDefaultValue resets the flags and strings only, so LastEditDt starts as
            // DateTime.MinValue and RowID as 0.
            this.SetDefaultValue();
        }

        /// <summary>
        /// Shallow copy: BFactorys is the same collection instance, so changes to factories through
        /// the copy also affect the original.
        /// </summary>
        public CBAreaEntity Copy()
        {
            CBAreaEntity oCBAreaEntity = new CBAreaEntity();
            oCBAreaEntity.AreaCode = this.AreaCode;
            oCBAreaEntity.AreaCName = this.AreaCName;
            oCBAreaEntity.AreaEName = this.AreaEName;
            oCBAreaEntity.Note = this.Note;
            oCBAreaEntity.LastEditBy = this.LastEditBy;
            oCBAreaEntity.LastEditDt = this.LastEditDt;
            oCBAreaEntity.RowID = this.RowID;
            oCBAreaEntity.BFactorys = this.BFactorys;
            oCBAreaEntity.IsNewAdded = this.IsNewAdded;
            oCBAreaEntity.IsDeleted = this.IsDeleted;
            oCBAreaEntity.AddedOrderNo = this.AddedOrderNo;
            oCBAreaEntity.CallerLanguage = this.CallerLanguage;
            return oCBAreaEntity;
        }
        
        public bool Save(PelbeRiaDal.CDAL poDAL)
        {
            string lsAction = "";
            PelbeRiaDal.CDAL loDAL;
            // Flags to action: new and deleted returns true without touching the database, since
            // the row was never stored; new gives NEW; existing and deleted gives DELETE; existing
            // gives EDIT.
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

            // Only EDIT and DELETE need AreaCode, so a NEW row may be sent with an empty code.
            // This check runs before any DAL exists and outside the try. If AreaCode was set to
            // null through the property, Length throws NullReferenceException here without the
            // class-name prefix.
            if(lsAction != "NEW")
            {
                if(this.m_AreaCode.Length == 0)
                {
                    throw new Exception(ClassName + ".Save:AreaCode can not be empty.");
                }
            }

            //Check parameters
            if(poDAL == null)
            {
                // Without a caller DAL, this method owns the connection. Any exception inside the
                // try, including one from a child's Save, reaches the rollback below.
                loDAL = new PelbeRiaDal.CDAL();
                loDAL.BeginTrans();
            }
            else
            {
                loDAL = poDAL;
            }

            try
            {
                // DELETE first runs BAreaSelDel_sp, then BFactorySelDel_sp with DELETE_DETAIL and
                // the same AreaCode; the BFactorys loop below still runs afterwards. In the else
                // branch, the argument order must match BAreaNewEdt_sp, and only AreaCName and
                // Note get the "N" prefix.
                if(lsAction == "DELETE")
                {
                    //Delete
                    loDAL.CmdType = PelbeRiaDal.CmdType.StoredProcedure;                
                
                    //Delete BAreaEntity
                    loDAL.ExecNonQuery("BAreaSelDel_sp", new object[] {
                    "'" + "zh-tw" + "'",
                    "'" + "DELETE" + "'",
                    PelbeRiaDal.CUtility.Quote(this.m_AreaCode)});
                    //Delete BFactoryEntity where this is parent
                    loDAL.ExecNonQuery("BFactorySelDel_sp", new object[] {
                    "'" + "zh-tw" + "'",
                    "'" + "DELETE_DETAIL" + "'",
                    PelbeRiaDal.CUtility.Quote(this.m_AreaCode)});
                }
                else
                {
                    //Edit
                    loDAL.CmdType = PelbeRiaDal.CmdType.StoredProcedure;                
                    
                    //Add or Edit BAreaEntity
                    loDAL.ExecNonQuery("BAreaNewEdt_sp", new object[] {
                    "'" + "zh-tw" + "'",
                    lsAction,
                    (PelbeRiaDal.CUtility.ToSQL(this.m_AreaCode, "STRING") + ""),
                    ("N" + PelbeRiaDal.CUtility.ToSQL(this.m_AreaCName, "STRING") + ""),
                    ("" + PelbeRiaDal.CUtility.ToSQL(this.m_AreaEName, "STRING") + ""),
                    ("N" + PelbeRiaDal.CUtility.ToSQL(this.m_Note, "STRING") + ""),
                    ("" + PelbeRiaDal.CUtility.ToSQL(this.m_LastEditBy, "STRING") + ""),
                    ("" + PelbeRiaDal.CUtility.ToSQL(this.m_LastEditDt, "DATE") + ""),
                    this.m_RowID});
                }

                // Children are saved after the area statement on the same loDAL, so with an owned
                // DAL they share its BeginTrans/CommitTrans.
                if(m_BFactorys != null)
                {
                    foreach(CBFactory oCBFactory in m_BFactorys)
                    {
                        oCBFactory.Save(loDAL);
                    }
                }
                // When the caller passed poDAL, commit and close are left to the caller, so
                // several entities can be saved as one unit.
                if(poDAL == null)
                {
                    loDAL.CommitTrans();
                    loDAL.CloseConn();
                }
                
                return true;
            }
            catch(Exception ex)
            {
                if(poDAL == null)
                {
                    loDAL.RollbackTrans();
                    loDAL.CloseConn();
                }
                // Only the message survives; the original exception is not kept as InnerException.
                throw new Exception(ClassName + ".Save:" + ex.Message);
            }
        }
        
        /// <summary>
        /// Only flags and strings are set here; LastEditDt, RowID and BFactorys keep their field
        /// values.
        /// </summary>
        private void SetDefaultValue()
        {
            this.m_IsNewAdded = true;
            this.m_IsDeleted = false;
            m_AreaCode = "";
            m_AreaCName = "";
            m_AreaEName = "";
            m_Note = "";
            m_LastEditBy = "";
        }

        public void DataFromSource(IDataReader pdr)
        {
            // A row read from the database counts as existing, so a later Save with no flag
            // changes runs EDIT.
            m_IsNewAdded = false;
            m_IsDeleted = false;
            // DBNull string columns become empty strings; other values are trimmed, e.g. "A01  "
            // becomes "A01".
            m_AreaCode = (Convert.IsDBNull(pdr["AreaCode"]))? string.Empty : pdr["AreaCode"].ToString().Trim();
            m_AreaCName = (Convert.IsDBNull(pdr["AreaCName"]))? string.Empty : pdr["AreaCName"].ToString().Trim();
            m_AreaEName = (Convert.IsDBNull(pdr["AreaEName"]))? string.Empty : pdr["AreaEName"].ToString().Trim();
            m_Note = (Convert.IsDBNull(pdr["Note"]))? string.Empty : pdr["Note"].ToString().Trim();
            m_LastEditBy = (Convert.IsDBNull(pdr["LastEditBy"]))? string.Empty : pdr["LastEditBy"].ToString().Trim();
            // Convert.ToDateTime(null) returns DateTime.MinValue, so a DBNull date becomes
            // MinValue instead of throwing.
            m_LastEditDt = Convert.ToDateTime((Convert.IsDBNull(pdr["LastEditDt"]))? null : pdr["LastEditDt"]);
            // A DBNull RowID becomes 0, the same as a fresh entity.
            m_RowID = Convert.ToInt32((Convert.IsDBNull(pdr["RowID"]))? 0 : pdr["RowID"]);
        }
    }
}
