/*
 * Holds one department special-management record and writes it back according to two flags. A new
 * object starts with IsNewAdded true and empty strings, while DataFromSource fills it from a
 * reader's current row and clears both flags. Save reads the flags to send NEW or EDIT to
 * usp_BSpecialManagementNewEdt, DELETE to usp_BSpecialManagementSelDel, or nothing at all. Copy
 * duplicates every field into a separate object.
 */
using System;
using System.Data;

/// <summary>
/// BSpecialManagementEntity 中使用的摘要描述
/// </summary>
namespace SystemBase
{
    #region 部門特集別管理Entity

    [Serializable]
    public class BSpecialManagementEntity
    {
        #region Properties

        private int _rowID;
        public int RowID
        {
            get { return _rowID; }
            set { _rowID = value; }
        }
        private string _deptCode;
        public string DeptCode
        {
            get { return _deptCode; }
            set { _deptCode = value; }
        }
        private string _specialEmpNO;
        public string SpecialEmpNO
        {
            get { return _specialEmpNO; }
            set { _specialEmpNO = value; }
        }
        private string _specialEmpName;
        public string SpecialEmpName
        {
            get { return _specialEmpName; }
            set { _specialEmpName = value; }
        }
        private string _levelName;
        public string LevelName
        {
            get { return _levelName; }
            set { _levelName = value; }
        }
        private string _levelCode;
        public string LevelCode
        {
            get { return _levelCode; }
            set { _levelCode = value; }
        }
        private string _createBy;
        public string CreateBy
        {
            get { return _createBy; }
            set { _createBy = value; }
        }
        private DateTime _createDt;
        public DateTime CreateDt
        {
            get { return _createDt; }
            set { _createDt = value; }
        }
        /// <summary>
        /// Set to DeptCode by DataFromSource and sent as the last Save argument. Nothing here keeps
        /// it in step if DeptCode is changed later.
        /// </summary>
        private string _newCode;
        public string NewCode
        {
            get { return _newCode; }
            set { _newCode = value; }
        }
        /// <summary>
        /// True until DataFromSource runs. Together with IsDeleted, it selects Save's action.
        /// </summary>
        private bool _isNewAdded;
        public bool IsNewAdded
        {
            get { return _isNewAdded; }
            set { _isNewAdded = value; }
        }

        private bool _isDeleted;
        public bool IsDeleted
        {
            get { return _isDeleted; }
            set { _isDeleted = value; }
        }
        /// <summary>
        /// Stamped by BSpecialManagements.Add and Insert for FindByOrder. It is neither loaded nor
        /// saved.
        /// </summary>
        private int _addedOrderNo;
        public int AddedOrderNo
        {
            get { return _addedOrderNo; }
            set { _addedOrderNo = value; }
        }
        /// <summary>
        /// Copied by Copy but not read by Save, which always passes 'zh-tw'.
        /// </summary>
        private string _callerLanguage;
        public string CallerLanguage
        {
            get { return _callerLanguage; }
            set { _callerLanguage = value; }
        }
        #endregion

        public static readonly string ClassName = "BSpecialManagementEntity";

        public BSpecialManagementEntity()
        {
            SetDefaultValue();
        }

        /// <summary>
        /// 复制一个新的对象
        /// </summary>
        /// <returns></returns>
        public BSpecialManagementEntity Copy()
        {
            // Always builds a BSpecialManagementEntity, even when called on a BSpecialManagement,
            // so the copy lacks the derived loaders. The constructor's defaults are all
            // overwritten by the assignments below.
            BSpecialManagementEntity res = new BSpecialManagementEntity();
            res.RowID = _rowID;
            res.DeptCode = _deptCode;
            res.SpecialEmpNO = _specialEmpNO;
            res.SpecialEmpName = _specialEmpName;
            res.LevelName = _levelName;
            res.LevelCode = _levelCode;
            res.CreateBy = _createBy;
            res.CreateDt = _createDt;
            res.NewCode = _newCode;
            res.IsNewAdded = _isNewAdded;
            res.IsDeleted = _isDeleted;
            res.AddedOrderNo = _addedOrderNo;
            res.CallerLanguage = _callerLanguage;
            return res;
        }

        #region Actions  :Save

        /// <summary>
        /// 依据条件将当前对象保存到数据表
        /// </summary>
        /// <returns></returns>
        public bool Save(PelbeRiaDal.CDAL paramDal)
        {
            // Action table: new and deleted returns true with no database call; new alone sends
            // NEW; loaded and deleted sends DELETE; loaded alone sends EDIT.
            string whichAction = "";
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
            // Only non-NEW saves require a DeptCode, because the DELETE call locates the row by
            // it. A NEW object may still hold the empty default.
            if (whichAction != "NEW")
            {
                if (_deptCode.Length == 0)
                {
                    throw new Exception(ClassName + ".Save:DeptCode can not be empty.");
                }
            }
            PelbeRiaDal.CDAL oDal;
            // With a null paramDal, Save opens and closes its own connection. A CDAL passed in is
            // used as is and left open for the caller.
            if (paramDal == null)
            {
                oDal = new PelbeRiaDal.CDAL();
            }
            else
            { oDal = paramDal; }
            try
            {
                if (whichAction == "DELETE")
                {
                    oDal.CmdType = PelbeRiaDal.CmdType.StoredProcedure;
                    oDal.ExecNonQuery("usp_BSpecialManagementSelDel", "'zh-tw'", "'DELETE'", PelbeRiaDal.CUtility.Quote(_deptCode), PelbeRiaDal.CUtility.Quote(_levelCode));
                }
                else
                {
                    oDal.CmdType = PelbeRiaDal.CmdType.StoredProcedure;
                    // The arguments must stay in the procedure's order: action, RowID, DeptCode,
                    // SpecialEmpNO, SpecialEmpName, LevelName, LevelCode, CreateBy, CreateDt,
                    // NewCode. Only the two name values and LevelCode get the N prefix.
                    oDal.ExecNonQuery("usp_BSpecialManagementNewEdt", "'zh-tw'", whichAction, _rowID, PelbeRiaDal.CUtility.ToSQL(_deptCode, "STRING"), PelbeRiaDal.CUtility.ToSQL(_specialEmpNO, "STRING"), "N" + PelbeRiaDal.CUtility.ToSQL(_specialEmpName, "STRING"), "N" + PelbeRiaDal.CUtility.ToSQL(_levelName, "STRING"), "N" + PelbeRiaDal.CUtility.ToSQL(_levelCode, "STRING"), PelbeRiaDal.CUtility.ToSQL(_createBy, "STRING"), PelbeRiaDal.CUtility.ToSQL(_createDt, "DATE"),
                        PelbeRiaDal.CUtility.ToSQL(_newCode, "STRING"));
                }
                if (paramDal == null)
                {
                    oDal.CloseConn();
                }
                // The flags are left unchanged, so saving a new object twice sends NEW twice
                // unless the caller reloads it or clears IsNewAdded.
                return true;
            }
            catch (Exception e)
            {
                // There is no finally block, so the owned connection is closed here as well as on
                // the success path before rethrowing.
                if (paramDal == null)
                {
                    oDal.CloseConn();
                }
                throw new Exception(ClassName + ".Save:" + e.Message);
            }
        }
        #endregion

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
            // RowID stays 0, CreateDt stays DateTime.MinValue, and NewCode and CallerLanguage stay
            // null, so a NEW save sends these unless they are assigned first.
            _isNewAdded = true;
            _isDeleted = false;
            _deptCode = "";
            _specialEmpNO = "";
            _specialEmpName = "";
            _levelName = "";
            _levelCode = "";
            _createBy = "";
        }


        /*
        ###############################################

            public property method list

        ###############################################
        */

        /// <summary>
        /// 根据IDataReader的结果读取一行数据  
        /// </summary>
        /// <param name="pdr"></param>
        public void DataFromSource(IDataReader pdr)
        {
            // Clearing both flags marks the object as loaded, so a later Save edits or deletes
            // instead of inserting.
            _isNewAdded = false;
            _isDeleted = false;

            // The current row must contain every column named here. NULL becomes 0 for RowID and
            // an empty string for text, and text is trimmed, so "A01  " loads as "A01".
            _rowID = Convert.ToInt32((pdr["RowID"] == System.DBNull.Value) ? (object)0 : pdr["RowID"]);
            _deptCode = (pdr["DeptCode"] == System.DBNull.Value) ? string.Empty : pdr["DeptCode"].ToString().Trim();
            _specialEmpNO = (pdr["SpecialEmpNO"] == System.DBNull.Value) ? string.Empty : pdr["SpecialEmpNO"].ToString().Trim();
            _specialEmpName = (pdr["SpecialEmpName"] == System.DBNull.Value) ? string.Empty : pdr["SpecialEmpName"].ToString().Trim();
            _levelName = (pdr["LevelName"] == System.DBNull.Value) ? string.Empty : pdr["LevelName"].ToString().Trim();
            _levelCode = (pdr["LevelCode"] == System.DBNull.Value) ? string.Empty : pdr["LevelCode"].ToString().Trim();
            _createBy = (pdr["CreateBy"] == System.DBNull.Value) ? string.Empty : pdr["CreateBy"].ToString().Trim();
            // Convert.ToDateTime(null) returns DateTime.MinValue, so a NULL CreateDt loads as that
            // value instead of failing.
            _createDt = Convert.ToDateTime((pdr["CreateDt"] == System.DBNull.Value) ? null : pdr["CreateDt"]);
            _newCode = _deptCode;
        }
    }
    #endregion
}
