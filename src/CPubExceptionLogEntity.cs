/*
 * Keeps one exception-log record in memory and writes it back through stored procedures. The
 * constructor gives a new record with empty strings, and DataFromSource fills one from a data
 * reader and marks it as already stored. Save reads the IsNewAdded and IsDeleted pair to choose
 * NEW, EDIT or DELETE and calls the matching procedure. It runs either on a CDAL the caller passes
 * in, which stays open, or on one it creates and closes itself. Copy duplicates every field,
 * including those two flags.
 */
using System;
using System.Data;
using PelbeRiaDal;

namespace SystemBase
{
    #region PubExceptionLog介面部分
    /// <summary>
    ///		CPubExceptionLogEntity 的摘要描述。
    /// </summary>
    [Serializable]
    public class CPubExceptionLogEntity
    {
        #region::Class Attribute

        public static readonly string ClassName = "CPubExceptionLogEntity";

        private int m_SeqNO;
        private string m_Class;
        private string m_Exception;
        private string m_Type;
        private string m_CreateUser;
        private DateTime m_CreateTime;
        private int m_NewCode;
        /// <summary>
        /// Together with m_IsDeleted this picks the Save mode; the constructor sets it true and
        /// DataFromSource clears it.
        /// </summary>
        private bool m_IsNewAdded;
        private bool m_IsDeleted;
        /// <summary>
        /// AddedOrderNo and CallerLanguage are carried by Copy but not read by Save, which passes
        /// the literal 'zh-tw' as language.
        /// </summary>
        private int m_AddedOrderNo;
        private string m_CallerLanguage;

        #endregion

        #region::Property
        public int SeqNO
        {
            get { return this.m_SeqNO; }
            set { this.m_SeqNO = value; }
        }
        public string Class
        {
            get { return this.m_Class; }
            set { this.m_Class = value; }
        }
        public string Exception
        {
            get { return this.m_Exception; }
            set { this.m_Exception = value; }
        }
        public string Type
        {
            get { return this.m_Type; }
            set { this.m_Type = value; }
        }
        public string CreateUser
        {
            get { return this.m_CreateUser; }
            set { this.m_CreateUser = value; }
        }
        public DateTime CreateTime
        {
            get { return this.m_CreateTime; }
            set { this.m_CreateTime = value; }
        }
        public int NewCode
        {
            get { return this.m_NewCode; }
            set { this.m_NewCode = value; }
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

        public CPubExceptionLogEntity()
        {
            SetDefaultValue();
        }
        #endregion

        #region :: Method
        /// <summary>
        ///		複製。
        /// </summary>
        public CPubExceptionLogEntity Copy()
        {
            // The defaults set by this constructor are all overwritten below, so the copy saves in
            // the same mode as the source.
            CPubExceptionLogEntity obj = new CPubExceptionLogEntity();
            obj.SeqNO = m_SeqNO;
            obj.Class = m_Class;
            obj.Exception = m_Exception;
            obj.Type = m_Type;
            obj.CreateUser = m_CreateUser;
            obj.CreateTime = m_CreateTime;
            obj.NewCode = m_NewCode;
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
            // Four cases: new and deleted returns true with no database call, since no row was
            // ever written; new is NEW; stored and deleted is DELETE; stored is EDIT.
            if (IsNewAdded)
            {
                if (IsDeleted) return true;
                lsMode = "NEW";
            }
            else
            {
                if (IsDeleted) lsMode = "DELETE";
                else lsMode = "EDIT";

            }

            // 判斷如果不是新增資料則 Key 不應為零
            if (lsMode != "NEW")
            {
                // The check runs before any CDAL is created, so a record without a key fails
                // without opening a connection; only NEW may still carry 0.
                if (SeqNO == 0)
                {
                    throw new Exception(ClassName + ".Save:SeqNO can not be empty.");
                }
            }

            CDAL oDAL;
            // Ownership rule: a CDAL passed in is never closed here, so several saves can share
            // it; one created here is closed on the success path and in the catch.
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
                    // DELETE sends only the key.
                    oDAL.ExecNonQuery("PubExceptionLogSelDel_sp", "'zh-tw'", "'DELETE'", SeqNO);
                }
                else
                {
                    oDAL.CmdType = CmdType.StoredProcedure;
                    oDAL.ExecNonQuery("PubExceptionLogNewEdt_sp", "'zh-tw'", lsMode,
                                      SeqNO,
                                      CUtility.ToSQL(m_Class, "STRING"),
                                      "N" + CUtility.ToSQL(m_Exception, "STRING"),
                                      CUtility.ToSQL(m_Type, "STRING"),
                                      CUtility.ToSQL(m_CreateUser, "STRING"),
                                      CUtility.ToSQL(m_CreateTime, "DATE"),
                                      m_NewCode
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
                // The caller receives a plain Exception whose message starts with the class and
                // method name; the original exception object and its stack trace are not attached.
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
            this.m_Class = "";
            this.m_Exception = "";
            this.m_Type = "";
            this.m_CreateUser = "";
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
            // A NULL SeqNO becomes 0, which Save then refuses for EDIT and DELETE.
            this.m_SeqNO = Convert.ToInt32(pdr["SeqNO"] == DBNull.Value ? 0 : pdr["SeqNO"]);
            // String columns map NULL to an empty string and drop leading and trailing spaces.
            this.m_Class = pdr["Class"] == DBNull.Value ? string.Empty : pdr["Class"].ToString().Trim();
            this.m_Exception = pdr["Exception"] == DBNull.Value ? string.Empty : pdr["Exception"].ToString().Trim();
            this.m_Type = pdr["Type"] == DBNull.Value ? string.Empty : pdr["Type"].ToString().Trim();
            this.m_CreateUser = pdr["CreateUser"] == DBNull.Value ? string.Empty : pdr["CreateUser"].ToString().Trim();
            // Convert.ToDateTime(null) yields DateTime.MinValue, so a NULL CreateTime reads back
            // as that value rather than raising an error.
            this.m_CreateTime = Convert.ToDateTime(pdr["CreateTime"] == DBNull.Value ? null : pdr["CreateTime"]);
            // NewCode follows the key of the loaded row, so a loaded and then saved record sends
            // its SeqNO twice, once as the key and once as NewCode.
            this.m_NewCode = this.m_SeqNO;
        }

        #endregion

    }

    #endregion
}
