/*
 * Stores attachment records and moves them between objects and the database through CDAL. Reads,
 * counts and deletes go through the AttachmentSelDel_sp stored procedure, and inserts and edits go
 * through AttachmentNewEdt_sp. CAttachmentEntity holds the fields and the new and deleted flags
 * that pick the mode Save runs in. DataFromSource fills those fields from a data reader and marks
 * the record as already stored. CAttachment adds loaders that each open their own CDAL, turn every
 * row into a CAttachment and close the connection. CAttachments is a typed list that stamps each
 * added item with a rising AddedOrderNo, and CAttachmentsEnumerator gives foreach typed items.
 */
using System;
using System.Data;
using PelbeRiaDal;

namespace SystemBase
{
    /// <summary>
    /// 附件檔屬性
    /// </summary>
    [Serializable]
    public class CAttachmentEntity
    {
        /// <summary>
        /// 本類別的名稱
        /// </summary>
        public static readonly string ClassName = "CAttachmentEntity";


        #region 【屬性】statements
        /// <summary>
        /// Groups attachments together: LoadDetail selects rows by this value, and Save passes it
        /// to the insert/edit procedure as the first data argument.
        /// </summary>
        private string m_ReqNO;
        public string ReqNO { get { return m_ReqNO; } set { m_ReqNO = value; } }

        /// <summary>
        /// 原始檔名
        /// </summary>
        private string m_OriginalFileName;
        /// <summary>
        /// 原始檔名
        /// </summary>
        public string OriginalFileName { get { return m_OriginalFileName; } set { m_OriginalFileName = value; } }

        /// <summary>
        /// 可識別的唯一檔名
        /// </summary>
        private string m_UniqueFileName;
        /// <summary>
        /// 可識別的唯一檔名
        /// </summary>
        public string UniqueFileName { get { return m_UniqueFileName; } set { m_UniqueFileName = value; } }

        /// <summary>
        /// 檔案類型
        /// </summary>
        private string m_Type;
        /// <summary>
        /// 檔案類型
        /// </summary>
        public string Type { get { return m_Type; } set { m_Type = value; } }

        /// <summary>
        /// 是否有效
        /// </summary>
        private bool m_Valid;
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool Valid { get { return m_Valid; } set { m_Valid = value; } }

        /// <summary>
        /// 檔案上傳者
        /// </summary>
        private string m_CreaBy;
        /// <summary>
        /// 檔案上傳者
        /// </summary>
        public string CreaBy { get { return m_CreaBy; } set { m_CreaBy = value; } }

        /// <summary>
        /// 檔案上傳時間
        /// </summary>
        private DateTime m_CreaDt;
        /// <summary>
        /// 檔案上傳時間
        /// </summary>
        public DateTime CreaDt { get { return m_CreaDt; } set { m_CreaDt = value; } }

        /// <summary>
        /// 資料列唯一編號
        /// </summary>
        private int m_RecordID;
        /// <summary>
        /// 資料列唯一編號
        /// </summary>
        public int RecordID { get { return m_RecordID; } set { m_RecordID = value; } }



        /// <summary>
        /// 是否新增?
        /// </summary>
        private bool m_IsNewAdded;
        /// <summary>
        /// 是否新增？
        /// </summary>
        public bool IsNewAdded { get { return m_IsNewAdded; } set { m_IsNewAdded = value; } }

        /// <summary>
        /// 是否刪除?
        /// </summary>
        private bool m_IsDeleted;

        /// <summary>
        /// 是否刪除？
        /// </summary>
        public bool IsDeleted { get { return m_IsDeleted; } set { m_IsDeleted = value; } }

        /// <summary>
        /// 新增順序
        /// </summary>
        private int m_AddedOrderNo;
        /// <summary>
        /// 新增順序
        /// </summary>
        public int AddedOrderNo { get { return m_AddedOrderNo; } set { m_AddedOrderNo = value; } }

        /// <summary>
        /// 呼叫端語系
        /// </summary>
        private string m_CallerLanguage;
        /// <summary>
        /// 呼叫端語系
        /// </summary>
        public string CallerLanguage
        {
            // Copy carries this value over, but Save and the loaders never read it; every
            // procedure call here passes the fixed text 'zh-tw' as its first argument instead.
            get { return m_CallerLanguage; }
            set
            {
                m_CallerLanguage = value;
            }
        }
        #endregion

        /// <summary>
        /// SetDefaultValue marks the object as new and sets the string fields to empty rather than
        /// null. Save's UniqueFileName length check for edits and deletes relies on this.
        /// </summary>
        public CAttachmentEntity()
        {
            SetDefaultValue();
        }

        /// <summary>
        /// 複製實體
        /// </summary>
        public CAttachmentEntity Copy()
        {
            // Builds a CAttachmentEntity, not a CAttachment, even when called on a CAttachment.
            // All twelve fields are assigned, so the constructor defaults are fully overwritten.
            // The copy shares string references with the source, which is harmless because strings
            // are immutable.
            CAttachmentEntity loTemp = new CAttachmentEntity();
            loTemp.ReqNO = this.m_ReqNO;
            loTemp.OriginalFileName = this.m_OriginalFileName;
            loTemp.UniqueFileName = this.m_UniqueFileName;
            loTemp.Type = this.m_Type;
            loTemp.Valid = this.m_Valid;
            loTemp.CreaBy = this.m_CreaBy;
            loTemp.CreaDt = this.m_CreaDt;
            loTemp.RecordID = this.m_RecordID;


            loTemp.IsNewAdded = this.m_IsNewAdded;
            loTemp.IsDeleted = this.m_IsDeleted;
            loTemp.AddedOrderNo = this.m_AddedOrderNo;
            loTemp.CallerLanguage = this.m_CallerLanguage;

            return loTemp;
        }

        /// <summary>
        /// 儲存
        /// </summary>
        public bool Save(CDAL poDAL)
        {
            // The mode comes from the two flags: new and deleted returns at once, new gives NEW,
            // stored and deleted gives DELETE, and stored but not deleted gives EDIT. Save changes
            // neither flag afterwards, so calling it twice repeats the same mode.
            string lsProcType = "";

            if (IsNewAdded)
            {
                if (IsDeleted)
                {
                    // A record that was added and then deleted before any save never reached the
                    // database, so nothing is written and the call counts as a success.
                    return true;
                }
                lsProcType = "NEW";//指定作業模式為新增

            }
            else
            {
                if (IsDeleted)//指定作業模式為刪除
                {
                    lsProcType = "DELETE";
                }
                else
                {
                    lsProcType = "EDIT";//指定作業模式為修改編輯
                }
            }

            // EDIT and DELETE identify the row by UniqueFileName, so an empty name throws here
            // before any connection is created.
            if (lsProcType != "NEW")
            {
                if (m_UniqueFileName.Length == 0)
                {
                    throw new Exception(ClassName + ".Save:UniqueFileName can not be empty.");
                }
            }

            CDAL loDAL;
            // With no DAL passed, Save creates one and closes it itself. A DAL passed in is left
            // open, so the caller can run several saves on one connection and must close it.
            if (poDAL == null)
            {
                loDAL = new CDAL();
            }
            else
            {
                loDAL = poDAL;
            }
            try
            {

                if (lsProcType == "DELETE")
                {
                    //SQL Server
                    loDAL.CmdType = CmdType.StoredProcedure;
                    // Deletion goes through the read/delete procedure in DELETE mode, with the
                    // same argument shape that the static Delete uses.
                    loDAL.ExecNonQuery("AttachmentSelDel_sp", new object[] {"'zh-tw'", "'DELETE'", CUtility.Quote(m_UniqueFileName) });

                }
                else
                {
                    //SQL Server
                    loDAL.CmdType = CmdType.StoredProcedure;
                    // The arguments are positional: language, mode, ReqNO, original name, unique
                    // name, type, Valid as an integer, creator, creation date and RecordID. The N
                    // placed before the two file names marks the text that follows as a Unicode
                    // string literal in SQL Server syntax.
                    loDAL.ExecNonQuery("AttachmentNewEdt_sp", new object[] {"'zh-tw'", lsProcType, 
						CUtility.ToSQL(m_ReqNO, "STRING"),
						"N" + CUtility.ToSQL(m_OriginalFileName, "STRING"),
						"N" + CUtility.ToSQL(m_UniqueFileName, "STRING"),
						CUtility.ToSQL(m_Type, "STRING"),
						CUtility.BoolToInt(m_Valid),
						CUtility.ToSQL(m_CreaBy, "STRING"),
						CUtility.ToSQL(m_CreaDt, "DATE"),
						m_RecordID});
                }

                // Only a connection this method opened is closed, both here and in the catch
                // block.
                if (poDAL == null)
                {
                    loDAL.CloseConn();
                }

                return true;
            }
            catch (Exception e)
            {
                if (poDAL == null)
                {
                    loDAL.CloseConn();
                }
                // The rethrown exception carries only the original message text, not the inner
                // exception. ClassName here resolves to CAttachmentEntity's value even on a
                // CAttachment, because the static field that hides it is not visible to base-class
                // code.
                throw new Exception(ClassName + ".Save:" + e.Message);
            }
            finally
            {
            }
        }

        /// <summary>
        /// 設置預設值
        /// </summary>
        private void SetDefaultValue()
        {
            // The remaining fields keep their type defaults: Valid is false, CreaDt is
            // DateTime.MinValue, RecordID and AddedOrderNo are 0, and CallerLanguage is null.
            m_IsNewAdded = true;
            m_IsDeleted = false;


            m_ReqNO = "";
            m_OriginalFileName = "";
            m_UniqueFileName = "";
            m_Type = "";



            m_CreaBy = "";
        }

        /// <summary>
        /// 從資料源取得資料到實體
        /// </summary>
        /// <param name="pdr">資料來源</param>
        public void DataFromSource(IDataReader pdr)
        {
            // A record read from a source counts as already stored, so a later Save runs EDIT, or
            // DELETE once IsDeleted is set.
            m_IsNewAdded = false;
            m_IsDeleted = false;


            // Each string column maps DBNull to an empty string and otherwise trims surrounding
            // spaces. For example, "abc  " becomes "abc".
            m_ReqNO = pdr["ReqNO"] == DBNull.Value ? string.Empty : pdr["ReqNO"].ToString().Trim();
            m_OriginalFileName = pdr["OriginalFileName"] == DBNull.Value ? string.Empty : pdr["OriginalFileName"].ToString().Trim();
            m_UniqueFileName = pdr["UniqueFileName"] == DBNull.Value ? string.Empty : pdr["UniqueFileName"].ToString().Trim();
            m_Type = pdr["Type"] == DBNull.Value ? string.Empty : pdr["Type"].ToString().Trim();



            // DBNull becomes 0 and therefore false. Other values go through Convert.ToBoolean, so
            // a bit column holding true, or an integer 1, both give true.
            m_Valid = Convert.ToBoolean(pdr["Valid"] == DBNull.Value ? 0 : pdr["Valid"]);
            m_CreaBy = pdr["CreaBy"] == DBNull.Value ? string.Empty : pdr["CreaBy"].ToString().Trim();
            // A DBNull date passes null to Convert.ToDateTime, which returns DateTime.MinValue,
            // the same value a new entity starts with.
            m_CreaDt = Convert.ToDateTime(pdr["CreaDt"] == DBNull.Value ? null : pdr["CreaDt"]);
            m_RecordID = Convert.ToInt32(pdr["RecordID"] == DBNull.Value ? 0 : pdr["RecordID"]);
        }
    }

    ///<summary>
    /// 附件檔業務處理類別
    ///</summary>
    [Serializable]
    public class CAttachment : CAttachmentEntity
    {
        /// <summary>
        /// 本類別的名稱
        /// </summary>
        public new static readonly string ClassName = "CAttachment";

        public CAttachment()
            : base()
        {
        }

        /// <summary>
        /// 取得錶記錄筆數
        /// </summary>
        public static int GetCount()
        {
            // Runs COUNT mode and returns the single integer that ExecInt reads. The connection is
            // closed in finally whether or not the call succeeded.
            int lnCount = 0;
            CDAL loDAL = null;
            try
            {
                loDAL = new CDAL();
                //SQL Server
                loDAL.CmdType = CmdType.StoredProcedure;
                lnCount = loDAL.ExecInt("AttachmentSelDel_sp", new object[] { "'zh-tw'", "'COUNT'" });
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".GetCount:Error occurred.-->" + e.Message);
            }
            finally
            {
                loDAL.CloseConn();
            }
            return lnCount;
        }

        /// <summary>
        /// 根據關鍵字判定資料是否存在
        /// </summary>
        public static bool Exists(string psUniqueFileName)
        {
            // Runs EXISTS mode with the quoted unique name and returns ExecBoolean's answer. This
            // method opens and closes its own connection.
            bool lbExist = false;
            CDAL loDAL = null;
            try
            {
                loDAL = new CDAL();
                //SQL Server
                loDAL.CmdType = CmdType.StoredProcedure;
                lbExist = loDAL.ExecBoolean("AttachmentSelDel_sp", new object[] {"'zh-tw'", "'EXISTS'", CUtility.Quote(psUniqueFileName) });
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".Exists:Error occurred.-->" + e.Message);
            }
            finally
            {
                loDAL.CloseConn();
            }
            return lbExist;
        }

        /// <summary>
        /// Load by Primary Key
        /// </summary>
        public bool Load(string psUniqueFileName)
        {
            // Fills this object from the first row returned in ONE mode and marks it as stored.
            // When no row comes back it returns false and leaves every field as it was.
            IDataReader dr = null;
            CDAL loDAL = null;
            bool lbSuccess = false;
            try
            {
                loDAL = new CDAL();
                //SQL Server
                loDAL.CmdType = CmdType.StoredProcedure;
                dr = loDAL.ExecReader("AttachmentSelDel_sp", new object[] {"'zh-tw'", "'ONE'", CUtility.Quote(psUniqueFileName) });
                if (dr.Read())
                {
                    DataFromSource(dr);
                    lbSuccess = true;
                }
                else
                {
                    lbSuccess = false;
                }
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".Load:Error occurred.-->" + e.Message);
            }
            finally
            {
                // The reader is closed and disposed before CloseConn runs, so the connection is
                // not shut while the reader is still open.
                if (dr != null)
                {
                    if (!dr.IsClosed) dr.Close();
                    dr.Dispose();
                }
                loDAL.CloseConn();
            }
            return lbSuccess;
        }

        /// <summary>
        /// Returns every attachment with the given ReqNO. The result is an empty collection, not
        /// null, when there are no rows. The CDAL is created outside the try, so an error there
        /// escapes without the ClassName prefix.
        /// </summary>
        public static CAttachments LoadDetail(string psReqNO)
        {
            CAttachment loEnt;
            CAttachments loEnts = null;
            IDataReader dr = null;
            CDAL loDAL = null;
            loDAL = new CDAL();
            //SQL Server
            loDAL.CmdType = CmdType.StoredProcedure;
            try
            {
                loEnts = new CAttachments();
                dr = loDAL.ExecReader("AttachmentSelDel_sp", new object[] {"'zh-tw'", "'DETAIL'", CUtility.Quote(psReqNO) });
                while (dr.Read())
                {
                    loEnt = new CAttachment();
                    // Each row goes into a fresh object, and Add then stamps AddedOrderNo as 1, 2,
                    // 3 and so on in the order the rows were read.
                    loEnt.DataFromSource(dr);
                    loEnts.Add(loEnt);
                    loEnt = null;
                }
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".LoadDetail:" + e.Message);
            }
            finally
            {
                if (dr != null)
                {
                    if (!dr.IsClosed) dr.Close();
                    dr.Dispose();
                }
                loDAL.CloseConn();
            }
            return loEnts;
        }

        /// <summary>
        /// Same as the single-argument LoadDetail, but DETAIL_TYPE mode also passes the quoted
        /// type, so the procedure receives both filters.
        /// </summary>
        public static CAttachments LoadDetail(string psReqNO, string psType)
        {
            CAttachment loEnt;
            CAttachments loEnts = null;
            IDataReader dr = null;
            CDAL loDAL = null;
            loDAL = new CDAL();
            //SQL Server
            loDAL.CmdType = CmdType.StoredProcedure;
            try
            {
                loEnts = new CAttachments();
                dr = loDAL.ExecReader("AttachmentSelDel_sp", new object[] {"'zh-tw'", "'DETAIL_TYPE'",
				CUtility.Quote(psReqNO),
				CUtility.Quote(psType)});
                while (dr.Read())
                {
                    loEnt = new CAttachment();
                    loEnt.DataFromSource(dr);
                    loEnts.Add(loEnt);
                    loEnt = null;
                }
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".LoadDetail:" + e.Message);
            }
            finally
            {
                if (dr != null)
                {
                    if (!dr.IsClosed) dr.Close();
                    dr.Dispose();
                }
                loDAL.CloseConn();
            }
            return loEnts;
        }

        /// <summary>
        /// 從表讀取指定頁的資料
        /// </summary>
        /// <param name="pnPageIndex"></param>
        /// <param name="pnPageSize"></param>
        public static CAttachments LoadPage(int pnPageIndex, int pnPageSize)
        {
            CAttachment loEnt;
            CAttachments loEnts = null;
            IDataReader dr = null;
            CDAL loDAL = null;
            try
            {
                loEnts = new CAttachments();

                loDAL = new CDAL();
                //SQL Server
                loDAL.CmdType = CmdType.StoredProcedure;
                // The page index and size are passed as plain numbers without quoting; the
                // procedure decides how they map to rows.
                dr = loDAL.ExecReader("AttachmentSelDel_sp", new object[] { "'zh-tw'", "'PAGE'", pnPageIndex, pnPageSize });

                while (dr.Read())
                {
                    loEnt = new CAttachment();
                    loEnt.DataFromSource(dr);
                    loEnts.Add(loEnt);
                    loEnt = null;
                }
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".LoadPage:" + e.Message);
            }
            finally
            {
                if (dr != null)
                {
                    if (!dr.IsClosed) dr.Close();
                    dr.Dispose();
                }
                loDAL.CloseConn();
            }
            return loEnts;
        }

        /// <summary>
        /// 從表讀取符合資料的資料
        /// </summary>
        /// <param name="psSql"></param>
        public static CAttachments LoadBySql(string psSql)
        {
            // Runs psSql as command text. Each returned row must carry every column that
            // DataFromSource reads: ReqNO, OriginalFileName, UniqueFileName, Type, Valid, CreaBy,
            // CreaDt and RecordID. A missing column makes the reader lookup throw, and that error
            // surfaces as the wrapped exception.
            CAttachment loEnt;
            CAttachments loEnts = null;
            IDataReader dr = null;
            CDAL loDAL = null;
            try
            {
                loEnts = new CAttachments();
                loDAL = new CDAL();
                //YOU MUST CHANGE TO CmdType.Text: if not the psSQL will be treated as sp name!
                loDAL.CmdType = CmdType.Text;
                dr = loDAL.ExecReader(psSql);


                while (dr.Read())
                {
                    loEnt = new CAttachment();
                    loEnt.DataFromSource(dr);
                    loEnts.Add(loEnt);
                    loEnt = null;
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
                loDAL.CloseConn();
            }
            return loEnts;
        }

        /// <summary>
        /// 從表讀取全部資料
        /// </summary>
        public static CAttachments LoadAll()
        {
            CAttachment loEnt;
            CAttachments loEnts = null;
            IDataReader dr = null;
            CDAL loDAL = null;
            try
            {
                loEnts = new CAttachments();
                loDAL = new CDAL();
                //SQL Server
                loDAL.CmdType = CmdType.StoredProcedure;
                // ALL mode takes only the language and mode arguments and returns every row as one
                // collection.
                dr = loDAL.ExecReader("AttachmentSelDel_sp", new object[] { "'zh-tw'", "'ALL'" });

                while (dr.Read())
                {
                    loEnt = new CAttachment();
                    loEnt.DataFromSource(dr);
                    loEnts.Add(loEnt);
                    loEnt = null;
                }
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".LoadAll:" + e.Message);
            }
            finally
            {
                if (dr != null)
                {
                    if (!dr.IsClosed) dr.Close();
                    dr.Dispose();
                }
                loDAL.CloseConn();
            }
            return loEnts;
        }
        /// <summary>
        /// Delete from table by UniqueFileName
        /// </summary>
        /// <param name="poDAL"></param>
        /// <param name="psUniqueFileName"></param>
        public static bool Delete(CDAL poDAL, string psUniqueFileName)
        {
            // A static counterpart of Save's delete path that follows the same connection
            // ownership rule. It returns true whenever the call succeeds and throws on failure. No
            // in-memory entity or collection is changed.
            bool lbSuccess = true;
            CDAL loDAL;
            if (poDAL == null)
            {
                loDAL = new CDAL();
            }
            else
            {
                loDAL = poDAL;
            }
            try
            {
                //SQL Server
                loDAL.CmdType = CmdType.StoredProcedure;
                loDAL.ExecNonQuery("AttachmentSelDel_sp", new object[] {"'zh-tw'", "'DELETE'", CUtility.Quote(psUniqueFileName) });

                return lbSuccess;
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".Delete:Error occurred.-->" + e.Message);
            }
            finally
            {
                if (poDAL == null)
                {
                    loDAL.CloseConn();
                }
            }
        }
    }

    /// <summary>
    /// 附件檔集合
    /// </summary>
    [Serializable]
    public class CAttachments : System.Collections.CollectionBase
    {
        /// <summary>
        /// 下個物件新增的排序編號
        /// </summary>
        private int m_NextAddedOrderNo = 1;
        /// <summary>
        /// 下個物件新增的排序編號
        /// </summary>
        public int NextAddedOrder { get { return m_NextAddedOrderNo; } }

        public CAttachments()
        {
        }
        /// <summary>
        /// The same object references are added again, and Add restamps their AddedOrderNo. The
        /// items shared with the source collection therefore get new numbers: items numbered 2 and
        /// 3 become 1 and 2.
        /// </summary>
        public CAttachments(CAttachments objs)
        {
            for (int i = 0; i < objs.Count; i++)
            {
                CAttachment obj = (CAttachment)objs.List[i];
                this.Add(obj);
            }
        }
        public CAttachments(CAttachment[] arrObj)
        {
            for (int i = 0; i < arrObj.Length; i++)
            {
                CAttachment obj = arrObj[i];
                this.Add(obj);
            }
        }

        public CAttachment this[int index]
        {
            get
            {
                return (CAttachment)List[index];
            }
        }
        public bool Contains(CAttachment obj)
        {
            return List.Contains(obj);
        }
        public int IndexOf(CAttachment obj)
        {
            return List.IndexOf(obj);
        }
        public int Add(CAttachment obj)
        {
            // The counter starts at 1 and only ever rises. Remove does not lower it and
            // CollectionBase.Clear does not reset it, so numbers never repeat within a collection
            // but can have gaps. For example, add A, B and C to get 1, 2 and 3, remove B, then add
            // D, and D gets 4.
            obj.AddedOrderNo = m_NextAddedOrderNo;
            m_NextAddedOrderNo++;
            return List.Add(obj);
        }
        public void AddRange(CAttachments objs)
        {
            for (int i = 0; i < objs.Count; i++)
            {
                CAttachment obj = (CAttachment)objs.List[i];
                this.Add(obj);
            }
        }
        public void AddRange(CAttachment[] arrObj)
        {
            for (int i = 0; i < arrObj.Length; i++)
            {
                CAttachment obj = arrObj[i];
                this.Add(obj);
            }
        }
        /// <summary>
        /// The stamp records when an item was added, not where it sits. Inserting at index 0 into a
        /// list holding 1 and 2 puts an item numbered 3 at the front.
        /// </summary>
        public void Insert(int index, CAttachment obj)
        {
            obj.AddedOrderNo = m_NextAddedOrderNo;
            m_NextAddedOrderNo++;
            List.Insert(index, obj);
        }
        public void Remove(CAttachment obj)
        {
            List.Remove(obj);
        }
        public void CopyTo(CAttachment[] arrObj, int index)
        {
            List.CopyTo(arrObj, index);
        }

        /// <summary>
        /// Scans in list order and returns the first item whose UniqueFileName matches by
        /// case-sensitive ordinal comparison, or null if none does.
        /// </summary>
        public CAttachment Find(string psUniqueFileName)
        {
            CAttachment loEnt = null;
            for (int i = 0; i < Count; i++)
            {
                if (((CAttachment)List[i]).UniqueFileName == psUniqueFileName)
                {
                    loEnt = (CAttachment)List[i];
                    break;
                }
            }
            return loEnt;
        }

        /// <summary>
        /// Returns the first item with that AddedOrderNo, or null. Numbers come from this
        /// collection's counter, so a value taken from another collection may point to a different
        /// item.
        /// </summary>
        public CAttachment FindByOrder(int pnAddedOrderNo)
        {
            CAttachment loEnt = null;
            for (int i = 0; i < Count; i++)
            {
                if (((CAttachment)List[i]).AddedOrderNo == pnAddedOrderNo)
                {
                    loEnt = (CAttachment)List[i];
                    break;
                }
            }
            return loEnt;
        }

        /// <summary>
        /// foreach binds to this public method, so a loop variable gets CAttachment items without a
        /// cast.
        /// </summary>
        public CAttachmentsEnumerator GetEnumerator()
        {
            return new CAttachmentsEnumerator(this);
        }
    }

    /// <summary>
    /// 定義附件檔集合的列舉子
    /// </summary>
    public class CAttachmentsEnumerator : System.Collections.IEnumerator
    {
        private System.Collections.IEnumerator _enumerator;
        private System.Collections.IEnumerable _temp;


        /// <param name="mappings"></param>
        public CAttachmentsEnumerator(CAttachments mappings)
        {
            // The cast reaches CollectionBase's own enumerator. Calling mappings.GetEnumerator()
            // directly would return a new CAttachmentsEnumerator and recurse without end.
            this._temp = ((System.Collections.IEnumerable)(mappings));
            this._enumerator = _temp.GetEnumerator();
        }


        public CAttachment Current
        {
            get
            {
                // Casts the underlying item. Reading this before MoveNext or after the end lets
                // the inner enumerator throw InvalidOperationException.
                return (CAttachment)(_enumerator.Current);
            }
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return _enumerator.Current;
            }
        }

        public bool MoveNext()
        {
            return _enumerator.MoveNext();
        }

        /// <summary>
        /// The explicit interface members forward to the same inner enumerator, so typed and
        /// untyped callers share one position.
        /// </summary>
        bool System.Collections.IEnumerator.MoveNext()
        {
            return _enumerator.MoveNext();
        }

        public void Reset()
        {
            _enumerator.Reset();
        }

        void System.Collections.IEnumerator.Reset()
        {
            _enumerator.Reset();
        }
    }
}
