/*
 * Keeps one permission record, which pairs a permission type, user, function and action with an
 * authorized flag, and writes it back through stored procedures. The constructor gives a new
 * record with empty strings, and DataFromSource fills one from a data reader and marks it as
 * stored. Save turns the IsNewAdded and IsDeleted pair into NEW, EDIT or DELETE. It runs the
 * matching procedure either on a caller's CDAL, which is left open, or on its own, which it
 * closes. RowID identifies the row for DELETE and must be non-empty before a NEW is sent.
 */
using System;
using System.Data;
using PelbeRiaDal;
namespace SystemBase
{
    #region PubPermission介面部分
    /// <summary>
    ///		CPubPermissionEntity 的摘要描述。
    /// </summary>
    [Serializable]
    public class CPubPermissionEntity
    {
        #region::Class Attribute

        public static readonly string ClassName = "CPubPermissionEntity";

        private string m_PermissionType;
        private string m_UserID;
        private string m_FunctionCode;
        private string m_ActionCode;
        /// <summary>
        /// Sent through CUtility.BoolToInt on save and read back with Convert.ToBoolean, where a
        /// NULL column counts as false.
        /// </summary>
        private bool m_Authorized;
        private string m_LUpBy;
        private DateTime m_LUpDt;
        private string m_RowID;
        /// <summary>
        /// Set true by the constructor and false by DataFromSource; together with m_IsDeleted it
        /// selects the Save mode.
        /// </summary>
        private bool m_IsNewAdded;
        private bool m_IsDeleted;
        private int m_AddedOrderNo;
        /// <summary>
        /// AddedOrderNo and CallerLanguage are carried by Copy only; Save always passes the literal
        /// 'zh-tw' as language.
        /// </summary>
        private string m_CallerLanguage;

        #endregion

        #region::Property
        public string PermissionType
        {
            get { return this.m_PermissionType; }
            set { this.m_PermissionType = value; }
        }
        public string UserID
        {
            get { return this.m_UserID; }
            set { this.m_UserID = value; }
        }
        public string FunctionCode
        {
            get { return this.m_FunctionCode; }
            set { this.m_FunctionCode = value; }
        }
        public string ActionCode
        {
            get { return this.m_ActionCode; }
            set { this.m_ActionCode = value; }
        }
        public bool Authorized
        {
            get { return this.m_Authorized; }
            set { this.m_Authorized = value; }
        }
        public string LUpBy
        {
            get { return this.m_LUpBy; }
            set { this.m_LUpBy = value; }
        }
        public DateTime LUpDt
        {
            get { return this.m_LUpDt; }
            set { this.m_LUpDt = value; }
        }
        public string RowID
        {
            get { return this.m_RowID; }
            set { this.m_RowID = value; }
        }
        public bool IsNewAdded
        {
            get { return this.m_IsNewAdded; }
            set { m_IsNewAdded = value; }
        }
        public bool IsDeleted
        {
            get { return this.m_IsDeleted; }
            set { m_IsDeleted = value; }
        }
        public int AddedOrderNo
        {
            get { return this.m_AddedOrderNo; }
            set { m_AddedOrderNo = value; }
        }
        public string CallerLanguage
        {
            get { return this.m_CallerLanguage; }
            set { m_CallerLanguage = value; }
        }
        #endregion

        #region::Constructor & Destructor

        public CPubPermissionEntity()
        {
            SetDefaultValue();
        }
        #endregion

        #region :: Method
        /// <summary>
        ///		複製。
        /// </summary>
        public CPubPermissionEntity Copy()
        {
            // Every field is copied over the constructor's defaults, so the copy keeps the
            // source's new and deleted state.
            CPubPermissionEntity obj = new CPubPermissionEntity();
            obj.PermissionType = m_PermissionType;
            obj.UserID = m_UserID;
            obj.FunctionCode = m_FunctionCode;
            obj.ActionCode = m_ActionCode;
            obj.Authorized = m_Authorized;
            obj.LUpBy = m_LUpBy;
            obj.LUpDt = m_LUpDt;
            obj.RowID = m_RowID;
            obj.IsNewAdded = m_IsNewAdded;
            obj.IsDeleted = m_IsDeleted;
            obj.AddedOrderNo = m_AddedOrderNo;
            obj.CallerLanguage = m_CallerLanguage;
            return obj;
        }
        /// <summary>
        ///		寫回資料庫。
        ///	</summary>	
        public bool Save(CDAL poDAL)
        {
            string lsMode = "";
            if (IsNewAdded)
            {
                // A record added and deleted before any save was never written, so there is
                // nothing to remove and no connection is opened.
                if (IsDeleted) return true;
                lsMode = "NEW";
            }
            else
            {
                if (IsDeleted) lsMode = "DELETE";
                else lsMode = "EDIT";

            }

            // 判斷如果是新增資料則 Key 不應為零
            if (lsMode == "NEW")
            {
                // Only NEW is checked: the insert carries m_RowID as its last argument, so an
                // empty one is refused here before any CDAL exists. EDIT and DELETE pass the
                // current RowID without this check.
                if (RowID.Length == 0)
                {
                    throw new Exception(ClassName + ".Save:RowID can not be empty.");
                }
            }

            CDAL oDAL;
            // A CDAL passed in is left open for the caller to reuse or close; one created here is
            // closed both on the success path and in the catch.
            if (poDAL == null)
            {
                oDAL = new CDAL();
            }
            else
            {
                oDAL = poDAL;
            }

            try
            {
                if (lsMode == "DELETE")
                {
                    oDAL.CmdType = CmdType.StoredProcedure;
                    // DELETE identifies the row by RowID alone, formatted by CUtility.Quote rather
                    // than ToSQL.
                    oDAL.ExecNonQuery("PubPermissionSelDel_sp", "'zh-tw'", "'DELETE'", CUtility.Quote(m_RowID));
                }
                else
                {
                    oDAL.CmdType = CmdType.StoredProcedure;
                    // NEW and EDIT share one procedure and argument list; lsMode tells them apart.
                    oDAL.ExecNonQuery("PubPermissionNewEdt_sp", "'zh-tw'", lsMode,
                                      CUtility.ToSQL(m_PermissionType, "STRING"),
                                      CUtility.ToSQL(m_UserID, "STRING"),
                                      CUtility.ToSQL(m_FunctionCode, "STRING"),
                                      CUtility.ToSQL(m_ActionCode, "STRING"),
                                      CUtility.BoolToInt(m_Authorized),
                                      CUtility.ToSQL(m_LUpBy, "STRING"),
                                      CUtility.ToSQL(m_LUpDt, "DATE"),
                                      CUtility.ToSQL(m_RowID, "STRING")
                    );
                }

                if (poDAL == null)
                {
                    oDAL.CloseConn();
                }
                return true;
            }
            catch (Exception e)
            {
                if (poDAL == null)
                {
                    oDAL.CloseConn();
                }
                // Rethrown as a plain Exception with the class and method name prefixed to the
                // message; the original exception is not attached.
                throw new Exception(ClassName + ".Save:" + e.Message);
            }
        }
        #endregion

        #region :: Private Method
        /// <summary>
        /// 	設定屬性的預設屬性。
        /// </summary>
        private void SetDefaultValue()
        {
            // 設定新增屬性
            this.m_IsNewAdded = true;
            // 設定刪除屬性
            this.m_IsDeleted = false;
            // Every string starts empty, not null, so the RowID length check in Save can run on a
            // fresh record.
            this.m_PermissionType = "";
            this.m_UserID = "";
            this.m_FunctionCode = "";
            this.m_ActionCode = "";
            this.m_LUpBy = "";
            this.m_RowID = "";
        }
        /// <summary>
        /// 從資料物件設定屬性值
        /// </summary>
        /// <param name="pdr">資料物件</param>
        public void DataFromSource(IDataReader pdr)
        {
            // Marking the record as stored makes a later Save issue EDIT, or DELETE once IsDeleted
            // is set.
            this.m_IsNewAdded = false;
            this.m_IsDeleted = false;
            // String columns map NULL to an empty string and are trimmed at both ends.
            this.m_PermissionType = pdr["PermissionType"] == DBNull.Value ? string.Empty : pdr["PermissionType"].ToString().Trim();
            this.m_UserID = pdr["UserID"] == DBNull.Value ? string.Empty : pdr["UserID"].ToString().Trim();
            this.m_FunctionCode = pdr["FunctionCode"] == DBNull.Value ? string.Empty : pdr["FunctionCode"].ToString().Trim();
            this.m_ActionCode = pdr["ActionCode"] == DBNull.Value ? string.Empty : pdr["ActionCode"].ToString().Trim();
            // NULL becomes Convert.ToBoolean(0), which is false; any other value goes to
            // Convert.ToBoolean as read.
            this.m_Authorized = Convert.ToBoolean(pdr["Authorized"] == DBNull.Value ? 0 : pdr["Authorized"]);
            this.m_LUpBy = pdr["LUpBy"] == DBNull.Value ? string.Empty : pdr["LUpBy"].ToString().Trim();
            // A NULL LUpDt becomes DateTime.MinValue, since Convert.ToDateTime(null) returns it.
            this.m_LUpDt = Convert.ToDateTime(pdr["LUpDt"] == DBNull.Value ? null : pdr["LUpDt"]);
            // RowID is trimmed too, so a later EDIT or DELETE sends the trimmed text as the row's
            // identity.
            this.m_RowID = pdr["RowID"] == DBNull.Value ? string.Empty : pdr["RowID"].ToString().Trim();
        }

        #endregion

    }

    #endregion
}
