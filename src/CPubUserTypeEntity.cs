/*
 * Holds one user-type record keyed by a numeric RowID and writes it through stored procedures.
 * Loading from a reader marks the entity as existing and copies RowID into NewCode, and both
 * values are then passed to the save procedure. Save maps the new and deleted flags to NEW, EDIT
 * or DELETE. It begins no transaction of its own: without a caller DAL it opens a CDAL and closes
 * it on both success and failure.
 */
using System;
using System.Data;
using PelbeRiaDal;

namespace SystemBase
{
    [Serializable()]
    public class CPubUserTypeEntity
    {
        public static readonly string ClassName = "CPubUserTypeEntity";

        private string m_UserID;
        private string m_UserType;
        private string m_SysID;
        /// <summary>
        /// This is the row key used by EDIT and DELETE. Zero means no row, and Save rejects zero
        /// for those two actions.
        /// </summary>
        private decimal m_RowID;
        /// <summary>
        /// Starts at 0 for a new entity and equals RowID after DataFromSource. It is sent next to
        /// RowID on NEW and EDIT.
        /// </summary>
        private decimal m_NewCode;
        private bool m_IsNewAdded;
        private bool m_IsDeleted;
        private int m_AddedOrderNo;
        private string m_CallerLanguage;

        public string UserID
        {
            set
            {
                m_UserID = value;
            }
            get
            {
                return m_UserID;
            }
        }

        public string UserType
        {
            set
            {
                m_UserType = value;
            }
            get
            {
                return m_UserType;
            }
        }

        public string SysID
        {
            set
            {
                m_SysID = value;
            }
            get
            {
                return m_SysID;
            }
        }

        public decimal RowID
        {
            set
            {
                m_RowID = value;
            }
            get
            {
                return m_RowID;
            }
        }

        public decimal NewCode
        {
            set
            {
                m_NewCode = value;
            }
            get
            {
                return m_NewCode;
            }
        }

        public bool IsNewAdded
        {
            set
            {
                m_IsNewAdded = value;
            }
            get
            {
                return m_IsNewAdded;
            }
        }

        public bool IsDeleted
        {
            set
            {
                m_IsDeleted = value;
            }
            get
            {
                return m_IsDeleted;
            }
        }

        public int AddedOrderNo
        {
            set
            {
                m_AddedOrderNo = value;
            }
            get
            {
                return m_AddedOrderNo;
            }
        }

        public string CallerLanguage
        {
            set
            {
                m_CallerLanguage = value;
            }
            get
            {
                return m_CallerLanguage;
            }
        }

        public CPubUserTypeEntity()
        {
            SetDefaultValue();
        }

        /// <summary>
        /// Every field is copied, including both flags. A copy of a loaded entity therefore saves
        /// as EDIT or DELETE against the same RowID.
        /// </summary>
        public CPubUserTypeEntity Copy()
        {
            CPubUserTypeEntity objReturn = new CPubUserTypeEntity();

            objReturn.UserID = m_UserID;
            objReturn.UserType = m_UserType;
            objReturn.SysID = m_SysID;
            objReturn.RowID = m_RowID;
            objReturn.NewCode = m_NewCode;

            objReturn.IsNewAdded = m_IsNewAdded;
            objReturn.IsDeleted = m_IsDeleted;
            objReturn.AddedOrderNo = m_AddedOrderNo;
            objReturn.CallerLanguage = m_CallerLanguage;
            return objReturn;
        }


        //Sql資料庫
        public bool Save(PelbeRiaDal.CDAL poDAL)
        {
            string strAction = "";
            PelbeRiaDal.CDAL oDALHelper;

            // New and deleted returns true with no database call. New gives NEW. Loaded and
            // deleted gives DELETE. Otherwise the action is EDIT.
            if (IsNewAdded)
            {
                if (IsDeleted) return true;
                strAction = "NEW";
            }
            else
            {
                if (IsDeleted) strAction = "DELETE";
                else strAction = "EDIT";
            }
            //Check emtpy value
            if (strAction != "NEW")
            {
                // NEW may carry RowID 0. The check runs before any connection opens, so a loaded
                // row whose RowID was null, and so read as 0, cannot be edited or deleted.
                if (m_RowID == 0)
                {
                    throw new Exception(ClassName + ".Save:RowID can not be empty.");
                }
            }

            // A self-created DAL gets no BeginTrans, so the write stands on its own. With a caller
            // DAL, any transaction and the closing belong to the caller.
            if (poDAL == null)
            {
                oDALHelper = new CDAL();
            }
            else
            {
                oDALHelper = poDAL;
            }

            try
            {
                if (strAction == "DELETE")
                {
                    oDALHelper.CmdType = CmdType.StoredProcedure;

                    oDALHelper.ExecNonQuery("PubUserTypeSelDel_sp",
                        "'zh-tw'",
                        "'DELETE'",//修改要用的指令
                        m_RowID);
                }
                else //NEW or EDIT 只會有其中兩種
                {
                    oDALHelper.CmdType = CmdType.StoredProcedure;

                    // The string fields go through ToSQL, while RowID and NewCode are passed as
                    // decimals.
                    oDALHelper.ExecNonQuery("PubUserTypeNewEdt_sp",
                        "'zh-tw'",
                        strAction,//修改要用的指令
                        CUtility.ToSQL(m_UserID, "STRING"),
                        CUtility.ToSQL(m_UserType, "STRING"),
                        CUtility.ToSQL(m_SysID, "STRING"),

                        m_RowID,
                        m_NewCode);
                }

                if (poDAL == null)
                {
                    oDALHelper.CloseConn();
                }

                return true;
            }
            catch (Exception exp)
            {
                if (poDAL == null)
                {
                    oDALHelper.CloseConn();
                }

                // Only the message survives, prefixed like "CPubUserTypeEntity.Save:...". No inner
                // exception is attached.
                throw new Exception(ClassName + ".Save:" + exp.Message);
            }
        }

        //以物件當居稱方式設定預設值
        private void SetDefaultValue()
        {
            m_IsNewAdded = true;
            m_IsDeleted = false;

            // Strings start as "" so ToSQL never receives null for a new entity. RowID and NewCode
            // stay 0, which is valid only for NEW.
            m_UserID = "";
            m_UserType = "";
            m_SysID = "";
        }

        //Fill Data
        //Fill data from IDataReader
        public void DataFromSource(IDataReader pdr)
        {
            m_IsNewAdded = false;
            m_IsDeleted = false;

            m_UserID = pdr["UserID"] == DBNull.Value ? string.Empty : pdr["UserID"].ToString().Trim();
            m_UserType = pdr["UserType"] == DBNull.Value ? string.Empty : pdr["UserType"].ToString().Trim();
            m_SysID = pdr["SysID"] == DBNull.Value ? string.Empty : pdr["SysID"].ToString().Trim();
            // A null RowID becomes 0.
            m_RowID = Convert.ToDecimal(pdr["RowID"] == DBNull.Value ? (object)0 : pdr["RowID"]);

            // NewCode mirrors RowID after loading. An EDIT with no change to NewCode therefore
            // sends the same value twice.
            m_NewCode = m_RowID;
        }
    }
}
