/*
 * Holds one record keyed by SeqNO, with a text, a valid code, a phone number and a creation date,
 * and writes it to SMSControlListNewEdt_sp or SMSControlListSelDel_sp. A new object starts with
 * IsNewAdded true, and DataFromSource fills it from a reader's current row and clears both flags.
 * Save picks NEW, EDIT, DELETE or no call from the flags, requires a non-zero SeqNO for everything
 * but NEW, and closes only a connection it opened.
 */
using System;
using System.Data;

namespace WebBLL
{
    #region 短信控制檔資訊Entity

    [Serializable]
    public class CSMSControlListEntity
    {
        /* Begin Class methods: */

        #region Begin Private variables

        private int m_SeqNO;

        private string m_SMSTxt;

        private string m_ValidCode;

        private string m_PhoneNum;

        private DateTime m_CreateDate;

        /// <summary>
        /// Set to SeqNO by DataFromSource and sent as the last NewEdt argument.
        /// </summary>
        private int m_NewCode;

        private bool m_IsNewAdded;

        private bool m_IsDeleted;

        /// <summary>
        /// Copied by Copy but neither loaded nor saved here.
        /// </summary>
        private int m_AddedOrderNo;

        /// <summary>
        /// Copied by Copy but not used by Save, which always passes 'zh-tw'.
        /// </summary>
        private string m_CallerLanguage;


        #endregion


        #region Begin Public Properties

        /// <summary>
        /// utility class public property:SeqNO
        /// </summary>
        public int SeqNO
        {
            get { return m_SeqNO; }
            set { m_SeqNO = value; }
        }

        /// <summary>
        /// utility class public property:SMSTxt
        /// </summary>
        public string SMSTxt
        {
            get { return m_SMSTxt; }
            set { m_SMSTxt = value; }
        }

        /// <summary>
        /// utility class public property:ValidCode
        /// </summary>
        public string ValidCode
        {
            get { return m_ValidCode; }
            set { m_ValidCode = value; }
        }

        /// <summary>
        /// utility class public property:PhoneNum
        /// </summary>
        public string PhoneNum
        {
            get { return m_PhoneNum; }
            set { m_PhoneNum = value; }
        }

        /// <summary>
        /// utility class public property:CreateDate
        /// </summary>
        public DateTime CreateDate
        {
            get { return m_CreateDate; }
            set { m_CreateDate = value; }
        }

        public int NewCode
        {
            get { return m_NewCode; }
            set { m_NewCode = value; }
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

        #endregion	 //End Public Properties


        public static readonly string ClassName = "CSMSControlListEntity";


        public CSMSControlListEntity()
        {
            SetDefaultValue();
        }

        /// <summary>
        /// 复制一个新的对象
        /// </summary>
        /// <returns></returns>
        public CSMSControlListEntity Copy()
        {
            // Returns a separate object with every field copied, flags included, so saving the
            // copy repeats the original's action.
            CSMSControlListEntity res = new CSMSControlListEntity();

            res.SeqNO = this.m_SeqNO;

            res.SMSTxt = this.m_SMSTxt;

            res.ValidCode = this.m_ValidCode;

            res.PhoneNum = this.m_PhoneNum;

            res.CreateDate = this.m_CreateDate;

            res.NewCode = this.m_NewCode;

            res.IsNewAdded = this.m_IsNewAdded;

            res.IsDeleted = this.m_IsDeleted;

            res.AddedOrderNo = this.m_AddedOrderNo;

            res.CallerLanguage = this.m_CallerLanguage;

            return res;
        }


        #region Save

        /// <summary>
        /// 依据条件将当前对象保存到数据表:SMSControlList
        /// </summary>
        /// <returns></returns>
        public bool Save(PelbeRiaDal.CDAL poDAL)
        {
            string whichAction = "";

            // Same table as elsewhere: new and deleted returns true without a call, new sends NEW,
            // loaded and deleted sends DELETE, and loaded alone sends EDIT.
            if (IsNewAdded)
            {
                if (IsDeleted) return true;

                whichAction = "NEW";

            }
            else //not new added
            {
                if (IsDeleted)
                    whichAction = "DELETE";
                else
                    whichAction = "EDIT";
            }

            if (whichAction != "NEW")
            {

                // A SeqNO of 0 counts as missing, and 0 is also the default. An object whose
                // IsNewAdded was cleared by hand without setting SeqNO therefore fails here.
                if (m_SeqNO == 0)
                {
                    throw new Exception(ClassName + ".Save:SeqNO can not be empty.");
                }
            }
            PelbeRiaDal.CDAL oDal;

            // A null poDAL means Save opens its own connection and closes it. A passed CDAL is
            // left open.
            if (poDAL == null)
            {
                oDal = new PelbeRiaDal.CDAL();
            }
            else
            { oDal = poDAL; }

            try
            {
                if (whichAction == "DELETE")
                {

                    oDal.CmdType = PelbeRiaDal.CmdType.StoredProcedure;

                    // DELETE sends SeqNO unquoted as the only key.
                    oDal.ExecNonQuery("SMSControlListSelDel_sp", "'zh-tw'", "'DELETE'", this.m_SeqNO
                     );
                }
                else
                {

                    oDal.CmdType = PelbeRiaDal.CmdType.StoredProcedure;

                    // Argument order: action, SeqNO, SMSTxt, ValidCode, PhoneNum, CreateDate,
                    // NewCode. A NEW save also sends SeqNO and NewCode, which are 0 unless set.
                    oDal.ExecNonQuery("SMSControlListNewEdt_sp", "'zh-tw'", whichAction,

                    this.m_SeqNO,

                    PelbeRiaDal.CUtility.ToSQL(this.m_SMSTxt, "STRING"),

                    PelbeRiaDal.CUtility.ToSQL(this.m_ValidCode, "STRING"),

                    PelbeRiaDal.CUtility.ToSQL(this.m_PhoneNum, "STRING"),

                    PelbeRiaDal.CUtility.ToSQL(this.m_CreateDate, "DATE"),

                    this.m_NewCode


                );
                }
                if (poDAL == null)
                {
                    oDal.CloseConn();
                }
                return true;
            }
            catch (Exception e)
            {
                // With no finally block, the owned connection is closed here as well as after
                // success before the error is rethrown.
                if (poDAL == null)
                {
                    oDal.CloseConn();
                }
                throw new Exception(ClassName + ".Save:" + e.Message);
            }
        }

        #endregion //End Save 


        /*
        ###############################################

            private property method list

        ###############################################
        */

        /// <summary>
        /// 设置默认值
        /// </summary>
        private void SetDefaultValue()
        {
            // SeqNO and NewCode stay 0, CreateDate stays DateTime.MinValue and CallerLanguage
            // stays null unless assigned.
            this.m_IsNewAdded = true;

            this.m_IsDeleted = false;

            this.m_SMSTxt = "";

            this.m_ValidCode = "";

            this.m_PhoneNum = "";

        }


        /*
        ###############################################

            public property method list

        ###############################################
        */

        /// <summary>
        /// 根据IDataReader的结果读取一行數據
        /// </summary>
        /// <param name="pdr"></param>
        public void DataFromSource(System.Data.IDataReader pdr)
        {
            m_IsNewAdded = false;

            m_IsDeleted = false;

            // The current row must contain every column read here. A NULL SeqNO becomes 0, which a
            // later non-NEW Save rejects.
            this.m_SeqNO = Convert.ToInt32((pdr["SeqNO"] == System.DBNull.Value) ? (object)0 : pdr["SeqNO"]);

            // NULL text becomes an empty string, and values are trimmed, so "0912 " loads as
            // "0912".
            this.m_SMSTxt = (pdr["SMSTxt"] == System.DBNull.Value) ? string.Empty : pdr["SMSTxt"].ToString().Trim();

            this.m_ValidCode = (pdr["ValidCode"] == System.DBNull.Value) ? string.Empty : pdr["ValidCode"].ToString().Trim();

            this.m_PhoneNum = (pdr["PhoneNum"] == System.DBNull.Value) ? string.Empty : pdr["PhoneNum"].ToString().Trim();

            // A NULL CreateDate loads as DateTime.MinValue, because Convert.ToDateTime(null)
            // returns that value.
            this.m_CreateDate = Convert.ToDateTime((pdr["CreateDate"] == System.DBNull.Value) ? null : pdr["CreateDate"]);

            // NewCode starts equal to the loaded SeqNO and is not updated if SeqNO changes later.
            this.m_NewCode = this.m_SeqNO;



        }
    }
    #endregion
}
