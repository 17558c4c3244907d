/*
 * Holds one role record, fills it from a data reader and writes it back through stored procedures,
 * then saves its role-user collection. A new instance is flagged as new and has empty strings.
 * DataFromSource marks it as an existing row, and the caller sets IsDeleted to ask for removal.
 * Save turns the two flags into NEW, EDIT or DELETE and runs the matching procedure. It then saves
 * each child with the same data-access object, so all the writes share one transaction.
 */
using System;
using System.Data;
using PelbeRiaDal;
using WebBLL;

namespace SystemBase
{
    [Serializable()]
    public class CPubRoleEntity
    {
        public static readonly string ClassName = "CPubRoleEntity";

        private string m_RoleID;
        private string m_Name;
        private string m_Note;
        private bool m_AllowDelete;
        private string m_LUpBy;
        private DateTime m_LUpDt;
        /// <summary>
        /// Stays true until DataFromSource runs. Together with m_IsDeleted it decides what Save
        /// does.
        /// </summary>
        private bool m_IsNewAdded;
        private bool m_IsDeleted;
        private int m_AddedOrderNo;
        private string m_CallerLanguage;

        public string RoleID
        {
            set
            {
                m_RoleID = value;
            }
            get
            {
                return m_RoleID;
            }
        }

        public string Name
        {
            set
            {
                m_Name = value;
            }
            get
            {
                return m_Name;
            }
        }

        public string Note
        {
            set
            {
                m_Note = value;
            }
            get
            {
                return m_Note;
            }
        }

        public bool AllowDelete
        {
            set
            {
                m_AllowDelete = value;
            }
            get
            {
                return m_AllowDelete;
            }
        }

        public string LUpBy
        {
            set
            {
                m_LUpBy = value;
            }
            get
            {
                return m_LUpBy;
            }
        }

        public DateTime LUpDt
        {
            set
            {
                m_LUpDt = value;
            }
            get
            {
                return m_LUpDt;
            }
        }

        private CPubRoleUsers m_PubRoleUsers = null;
        public CPubRoleUsers PubRoleUsers
        {
            set
            {
                m_PubRoleUsers = value;
            }
            get
            {
                return m_PubRoleUsers;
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

        public CPubRoleEntity()
        {
            SetDefaultValue();
        }

        /// <summary>
        /// Shallow copy: the copy and the source point to the same PubRoleUsers collection. The
        /// flags are copied too, so a copy of a loaded entity saves as EDIT or DELETE, not as a new
        /// row.
        /// </summary>
        public CPubRoleEntity Copy()
        {
            CPubRoleEntity objReturn = new CPubRoleEntity();

            objReturn.RoleID = m_RoleID;
            objReturn.Name = m_Name;
            objReturn.Note = m_Note;
            objReturn.AllowDelete = m_AllowDelete;
            objReturn.LUpBy = m_LUpBy;
            objReturn.LUpDt = m_LUpDt;
            objReturn.PubRoleUsers = m_PubRoleUsers;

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

            // The flags map as follows. New and deleted returns true with no database call, since
            // the row never existed. New gives NEW. Loaded and deleted gives DELETE. Loaded only
            // gives EDIT.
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
            if (m_Name.Length == 0)
            {
                throw new Exception(ClassName + ".Save:Name can not be empty.");
            }

            // With no caller DAL, this method owns the transaction: it commits and closes on
            // success, and rolls back and closes on failure. A DAL passed in by the caller is
            // never committed or closed here.
            if (poDAL == null)
            {
                oDALHelper = new CDAL();
                oDALHelper.BeginTrans();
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

                    // The role is removed by its quoted Name, then its user rows by RoleID, on the
                    // same DAL. Both deletes commit or roll back together.
                    oDALHelper.ExecNonQuery("PubRoleSelDel_sp",
                        "'zh-tw'",
                        "'DELETE'",
                        CUtility.Quote(m_Name));

                    oDALHelper.ExecNonQuery("PubRoleUserSelDel_sp",
                        "'zh-tw'",
                        "'DELETE_DETAIL'",
                        CUtility.Quote(m_RoleID));
                }
                else //NEW or EDIT 只會有其中兩種
                {
                    oDALHelper.CmdType = CmdType.StoredProcedure;

                    // The N in front of the ToSQL text of Name and Note is the SQL Server marker
                    // for a Unicode literal. The other string fields are sent without it.
                    oDALHelper.ExecNonQuery("PubRoleNewEdt_sp",
                        "'zh-tw'",
                        strAction,//修改要用的指令
                        CUtility.ToSQL(m_RoleID, "STRING"),
                        "N" + CUtility.ToSQL(m_Name, "STRING"),
                        "N" + CUtility.ToSQL(m_Note, "STRING"),
                        CUtility.BoolToInt(m_AllowDelete),
                        CUtility.ToSQL(m_LUpBy, "STRING"),
                        CUtility.ToSQL(m_LUpDt, "DATE"));
                }

                // Children are skipped while PubRoleUsers is null. Otherwise they are saved after
                // the role row on the same DAL, so when this method owns the transaction a child
                // failure rolls back the role write as well.
                if (m_PubRoleUsers != null)
                {
                    foreach(CPubRoleUser objPubRoleUser in PubRoleUsers)
                    {
                        objPubRoleUser.Save(oDALHelper);
                    }
                }

                if (poDAL == null)
                {
                    oDALHelper.CommitTrans();
                    oDALHelper.CloseConn();
                }

                return true;
            }
            catch (Exception exp)
            {
                if (poDAL == null)
                {
                    oDALHelper.RollbackTrans();
                    oDALHelper.CloseConn();
                }

                // Only the message is kept, with no inner exception attached, so nested failures
                // read like "CPubRoleEntity.Save:...".
                throw new Exception(ClassName + ".Save:" + exp.Message);
            }
        }

        //以物件當居稱方式設定預設值
        private void SetDefaultValue()
        {
            // Strings start as "" so Save's Name.Length check never meets null. AllowDelete,
            // LUpDt, AddedOrderNo and PubRoleUsers keep their type defaults: false,
            // DateTime.MinValue, 0 and null.
            m_IsNewAdded = true;
            m_IsDeleted = false;

            m_RoleID = "";
            m_Name = "";
            m_Note = "";
            m_LUpBy = "";
        }

        //Fill Data
        //Fill data from IDataReader
        public void DataFromSource(IDataReader pdr)
        {
            m_IsNewAdded = false;
            m_IsDeleted = false;

            // DBNull text columns become empty strings and present values are trimmed, so "Admin
            // " loads as "Admin".
            m_RoleID = pdr["RoleID"] == DBNull.Value ? string.Empty : pdr["RoleID"].ToString().Trim();
            m_Name = pdr["Name"] == DBNull.Value ? string.Empty : pdr["Name"].ToString().Trim();
            m_Note = pdr["Note"] == DBNull.Value ? string.Empty : pdr["Note"].ToString().Trim();
            // A null AllowDelete is read as 0, which becomes false.
            m_AllowDelete = Convert.ToBoolean(pdr["AllowDelete"] == DBNull.Value ? (object)0 : pdr["AllowDelete"]);
            m_LUpBy = pdr["LUpBy"] == DBNull.Value ? string.Empty : pdr["LUpBy"].ToString().Trim();
            // Convert.ToDateTime(null) returns DateTime.MinValue, so a null LUpDt loads as that
            // value instead of throwing.
            m_LUpDt = Convert.ToDateTime(pdr["LUpDt"] == DBNull.Value ? null : pdr["LUpDt"]);
        }
    }
}
