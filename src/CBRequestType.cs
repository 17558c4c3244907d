/*
 * Loads, counts and deletes request-type records and their option details through a CDAL
 * data-access object, and holds loaded records in a typed collection with its own enumerator. Most
 * calls go to the stored procedure BRequestTypeSelDel_sp, given a language argument and a mode
 * word (COUNT, EXISTS, ONE, ONE_BY_ID, PAGE, ALL, DELETE) that picks the operation; GetReqUrl,
 * GetToTableName and LoadBySql send SQL text instead. Most methods open their own CDAL and close
 * it before returning, but DeleteDetail and Delete can run on a caller's CDAL and leave its
 * connection and transaction to that caller. Each row is copied into a new object by
 * DataFromSource from the base entity.
 */
using System;
using System.Data;
using PelbeRiaDal;

namespace SystemBase
{
    /// <summary>
    /// 參數類別資訊類別
    /// </summary>
    [Serializable]
    public class CBRequestType : CBRequestTypeEntity
    {
        #region 變數宣告

        /// <summary>
        /// Prefix for every wrapped error message, so a caught exception names this class and the
        /// method it came from.
        /// </summary>
        public static readonly string ClassName = "CBRequestType";

        #endregion

        #region 屬性宣告

        #endregion

        /// <summary>
        /// Leaves the fields empty until Load, or DataFromSource in one of the list loaders, fills
        /// them.
        /// </summary>
        public CBRequestType()
        {
        }

        /// <summary>
        /// Loads the record for the code at once. If no row matches, Load's false result is dropped
        /// and the object keeps its default field values. A database error is thrown out of the
        /// constructor.
        /// </summary>
        public CBRequestType(string psReqType)
        {
            Load(psReqType);
        }

        /// <summary>
        /// 計算資料數
        /// </summary>
        /// <returns>資料數</returns>
        public static int GetCount()
        {
            int liCount = 0;
            CDAL loDAL = null;

            try
            {
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;
                // Arguments are passed as SQL literal text, which is why the language and mode
                // words carry their own single quotes.
                liCount = loDAL.ExecInt("BRequestTypeSelDel_sp", "'zh-tw'", "'COUNT'");
            }
            catch (Exception exp)
            {
                // A failure is rethrown as a new plain Exception carrying only the class, method
                // and inner message text, not the original exception object.
                throw new Exception(
                    ClassName + ".GetCount:Error occurred.-->" + exp.Message);
            }
            finally
            {
                // Runs after success and after failure, so the connection this call opened is
                // closed before the count is returned or the error leaves.
                loDAL.CloseConn();
            }

            return liCount;
        }

        /// <summary>
        /// 判斷參數類別是否存在
        /// </summary>
        /// <param name="psReqCode">參數類別</param>
        /// <returns>true or false</returns>
        public static bool Exists(string psReqCode)
        {
            bool lbExists = false;
            CDAL loDAL = null;
            try
            {
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;
                // CUtility.Quote turns the code into a quoted literal, matching the language and
                // mode arguments, which already carry their quotes.
                lbExists = loDAL.ExecBoolean("BRequestTypeSelDel_sp", "'zh-tw'", "'EXISTS'", CUtility.Quote(psReqCode));
            }
            catch (Exception exp)
            {
                throw new Exception(
                    ClassName + ".Exists:Error occurred.-->" + exp.Message);
            }
            finally
            {
                loDAL.CloseConn();
            }

            return lbExists;
        }

        /// <summary>
        /// Reads the ReqUrl column of the matching BRequestType row with a text query rather than
        /// the stored procedure. Any exception is swallowed and an empty string returned, so a
        /// caller sees the same value for a failure as for an empty URL.
        /// </summary>
        public static string GetReqUrl(string psReqType)
        {
            string lsValue;
            CDAL loDAL = null;
            try
            {
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.Text;
                lsValue = loDAL.ExecString("select ReqUrl from BRequestType where ReqCode=" + CUtility.Quote(psReqType));
                // With no finally block, the connection is closed separately on the success path
                // and in the catch, so each exit path needs its own CloseConn.
                loDAL.CloseConn();
            }
            catch (Exception)
            {
                lsValue = "";
                loDAL.CloseConn();
            }
            return lsValue;
        }

        /// <summary>
        /// Returns one or two target table names for a request type, and the second column decides
        /// the array length. A code with no row makes Rows[0] throw, and that error is rethrown
        /// wrapped.
        /// </summary>
        public static string[] GetToTableName(string psReqType)
        {
            string[] lsbReturn;
            CDAL loDAL = null;
            try
            {
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.Text;
                DataTable ldt = loDAL.GetDataTable("select toTableName1,toTableName2 from BRequestType where ReqCode=" + CUtility.Quote(psReqType));
                // Trim makes a value of only spaces count as empty. Example: toTableName1 "A" with
                // toTableName2 "B" gives {"A","B"}; with toTableName2 blank or "   " it gives
                // {"A"}.
                if (ldt.Rows[0][1].ToString().Trim().Length > 0)
                {
                    lsbReturn = new string[2];
                    // The first name is returned as stored, without trimming or checking.
                    lsbReturn[0] = ldt.Rows[0][0].ToString();
                    lsbReturn[1] = ldt.Rows[0][1].ToString();
                }
                else
                {
                    lsbReturn = new string[1];
                    lsbReturn[0] = ldt.Rows[0][0].ToString();
                }
                loDAL.CloseConn();
                return lsbReturn;
            }
            catch (Exception exp)
            {
                // Closed here and again before the return above, since there is no finally block.
                loDAL.CloseConn();
                throw new Exception(
                    ClassName + ".Exists:Error occurred.-->" + exp.Message);
            }
        }

        /// <summary>
        /// 取得參數類別
        /// </summary>
        /// <param name="psReqCode">請求種類</param>
        /// <returns>true or false</returns>
        public bool Load(string psReqCode)
        {
            IDataReader ldrData = null;
            CDAL loDAL = null;
            bool lbReturn = false;

            try
            {
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;
                // ONE mode selects by code. Only the first returned row is read, so any further
                // rows would be ignored.
                ldrData = loDAL.ExecReader("BRequestTypeSelDel_sp", "'zh-tw'", "'ONE'", CUtility.Quote(psReqCode));
                if (ldrData.Read())
                {
                    // Copies the reader's current row into this instance. When no row comes back
                    // this is skipped and the fields keep whatever they held before the call.
                    DataFromSource(ldrData);
                    lbReturn = true;
                }
                else
                    lbReturn = false;
            }
            catch (Exception exp)
            {
                throw new Exception(
                        ClassName + ".Load:Error occurred.-->" + exp.Message);
            }
            finally
            {
                // The reader is closed and disposed before the connection, and only if ExecReader
                // returned one.
                if (ldrData != null)
                {
                    if (!ldrData.IsClosed)
                        ldrData.Close();
                    ldrData.Dispose();
                }
                loDAL.CloseConn();
            }
            return lbReturn;
        }

        /// <summary>
        /// 取得參數類別
        /// </summary>
        /// <param name="pnID">系統編號</param>
        /// <returns>true or false</returns>
        public bool Load(int pnID)
        {
            IDataReader ldrData = null;
            CDAL loDAL = null;
            bool lbReturn = false;

            try
            {
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;
                // Works like the code overload, but selects by numeric system ID in ONE_BY_ID
                // mode, and the int is passed without quoting.
                ldrData = loDAL.ExecReader("BRequestTypeSelDel_sp", "'zh-tw'", "'ONE_BY_ID'", pnID);
                if (ldrData.Read())
                {
                    DataFromSource(ldrData);
                    lbReturn = true;
                }
                else
                    lbReturn = false;
            }
            catch (Exception exp)
            {
                throw new Exception(
                        ClassName + ".Load:Error occurred.-->" + exp.Message);
            }
            finally
            {
                if (ldrData != null)
                {
                    if (!ldrData.IsClosed)
                        ldrData.Close();
                    ldrData.Dispose();
                }
                loDAL.CloseConn();
            }
            return lbReturn;
        }

        /// <summary>
        /// 取得分頁資料
        /// </summary>
        /// <param name="pnPageIndex">當前頁碼</param>
        /// <param name="pnPageSize">每頁顯示筆數</param>
        /// <returns>CBRequestTypes</returns>
        public static CBRequestTypes LoadPage(int pnPageIndex, int pnPageSize)
        {
            CBRequestTypes lobj = null;
            IDataReader ldrData = null;
            CDAL loDAL = null;

            try
            {
                lobj = new CBRequestTypes();
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;

                // Page index and size go to the procedure unquoted, and the paging is done there,
                // so pnPageIndex must follow the numbering the procedure expects.
                ldrData = loDAL.ExecReader("BRequestTypeSelDel_sp", "'zh-tw'", "'PAGE'", pnPageIndex, pnPageSize);

                while (ldrData.Read())
                {
                    // Each row gets a new object because DataFromSource overwrites fields; reusing
                    // one instance would fill the list with the same object repeated.
                    CBRequestType loBRequestType = new CBRequestType();
                    loBRequestType.DataFromSource(ldrData);
                    lobj.Add(loBRequestType);
                    loBRequestType = null;
                }
            }
            catch (Exception exp)
            {
                throw new Exception(
                        ClassName + ".LoadPage:" + exp.Message);
            }
            finally
            {
                if (ldrData != null)
                {
                    if (!ldrData.IsClosed)
                        ldrData.Close();
                    ldrData.Dispose();
                }
                loDAL.CloseConn();
            }
            // When no rows come back, the result is an empty collection, not null.
            return lobj;
        }

        /// <summary>
        /// 依Script取得資料
        /// </summary>
        /// <param name="psSql">Script</param>
        /// <returns>CBRequestTypes</returns>
        public static CBRequestTypes LoadBySql(string psSql)
        {
            CBRequestTypes lobj = null;
            IDataReader ldrData = null;
            CDAL loDAL = null;

            try
            {
                lobj = new CBRequestTypes();
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.Text;

                // psSql runs as given in text mode, and each returned row goes to DataFromSource,
                // so the query has to return the columns that method reads.
                ldrData = loDAL.ExecReader(psSql);

                while (ldrData.Read())
                {
                    CBRequestType loBRequestType = new CBRequestType();
                    loBRequestType.DataFromSource(ldrData);
                    lobj.Add(loBRequestType);
                    loBRequestType = null;
                }
            }
            catch (Exception exp)
            {
                throw new Exception(
                        ClassName + ".LoadBySql:" + exp.Message);
            }
            finally
            {
                if (ldrData != null)
                {
                    if (!ldrData.IsClosed)
                        ldrData.Close();
                    ldrData.Dispose();
                }
                loDAL.CloseConn();
            }
            return lobj;
        }

        /// <summary>
        /// 讀取所有資料
        /// </summary>
        /// <returns>CBRequestTypes</returns>
        public static CBRequestTypes LoadAll()
        {
            CBRequestTypes lobj = null;
            IDataReader ldrData = null;
            CDAL loDAL = null;
            try
            {
                lobj = new CBRequestTypes();
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;
                // ALL mode returns every request type; items are added in the order the procedure
                // returns rows.
                ldrData = loDAL.ExecReader("BRequestTypeSelDel_sp", "'zh-tw'", "'ALL'");

                while (ldrData.Read())
                {
                    CBRequestType loBRequestType = new CBRequestType();
                    loBRequestType.DataFromSource(ldrData);
                    lobj.Add(loBRequestType);
                    loBRequestType = null;
                }
            }
            catch (Exception exp)
            {
                throw new Exception(
                        ClassName + ".LoadAll:" + exp.Message);
            }
            finally
            {
                if (ldrData != null)
                {
                    if (!ldrData.IsClosed)
                        ldrData.Close();
                    ldrData.Dispose();
                }
                loDAL.CloseConn();
            }
            return lobj;
        }

        /// <summary>
        /// 讀取類型pm明細
        /// </summary>
        /// <param name="psTypeCode">類型</param>
        /// <returns>true</returns>
        public bool LoadBReqOption(string psTypeCode)
        {
            // Replaces BReqOptions with whatever CBReqOption.LoadDetail returns for the code and
            // always reports true; an exception from LoadDetail passes through unwrapped.
            BReqOptions = CBReqOption.LoadDetail(psTypeCode);
            return true;
        }

        /// <summary>
        /// 刪除詳細資料
        /// </summary>
        /// <param name="poDAL">DAL</param>
        /// <param name="psReqCode">呼叫程式代號</param>
        public static bool DeleteDetail(CDAL poDAL, string psReqCode)
        {
            bool lbReturn = false;
            CDAL loDAL;

            // With no caller DAL, a private one is made here and closed at the end; with a
            // caller's DAL the command runs on it and its connection stays open, so the delete can
            // join the caller's work. No transaction is started here in either case.
            if (poDAL == null)
            {
                loDAL = new CDAL();
            }
            else
            {
                loDAL = poDAL;
            }
            // Set on a caller's DAL as well, which leaves that DAL in stored-procedure mode after
            // this call.
            loDAL.CmdType = CmdType.StoredProcedure;
            try
            {


                //彈性物流參數檔(BReqOption)table
                loDAL.ExecNonQuery(
                    "BReqOptionSelDel_sp",
                    "'zh-tw'",
                    "'DELETE_DETAIL'",
                    CUtility.Quote(psReqCode)
                    );
                // Set only once ExecNonQuery returns; a failure is rethrown, so this method never
                // returns false.
                lbReturn = true;
            }
            catch (Exception exp)
            {
                throw new Exception(
                    ClassName + ".DeleteDetail:" +
                    exp.Message);
            }
            finally
            {
                if (poDAL == null)
                {
                    loDAL.CloseConn();
                }
            }
            return lbReturn;
        }

        /// <summary>
        /// 刪除參數類別
        /// </summary>
        /// <param name="poDAL">DAL</param>
        /// <param name="psReqCode">參數類別</param>
        public static bool Delete(CDAL poDAL, string psReqCode)
        {
            // Result is what the stored procedure returns for 'DELETE'; the procedure removes the
            // type's option rows and their items with it.
            bool lbReturn = true;
            CDAL loDAL;

            // A DAL created here gets its own transaction, committed after the procedure call and
            // rolled back on error. With a caller's DAL, committing or rolling back is left to the
            // caller.
            if (poDAL == null)
            {
                loDAL = new CDAL();
                loDAL.BeginTrans();
            }
            else
            {
                loDAL = poDAL;
            }

            try
            {
                loDAL.CmdType = CmdType.StoredProcedure;
                //參數類別(BReqType)table
                lbReturn = loDAL.ExecBoolean(
                                    "BRequestTypeSelDel_sp",
                                    "'zh-tw'",
                                    "'DELETE'",
                                    CUtility.Quote(psReqCode)
                                );
                if (poDAL == null) { loDAL.CommitTrans(); }
            }
            catch (Exception exp)
            {
                // The rollback runs before the wrapped exception is thrown, so the transaction
                // opened above is ended before the error leaves.
                if (poDAL == null) { loDAL.RollbackTrans(); }
                throw new Exception(
                    ClassName + ".Delete:Error occurred.-->" +
                    exp.Message);
            }
            finally
            {
                // Only the private DAL is closed; a caller's connection stays open for its later
                // steps.
                if (poDAL == null) { loDAL.CloseConn(); }

            }
            return lbReturn;
        }
    }

    /// <summary>
    /// Typed wrapper over CollectionBase for CBRequestType objects. The base list stores items as
    /// object, and each accessor casts them back.
    /// </summary>
    [Serializable]
    public class CBRequestTypes : System.Collections.CollectionBase
    {
        #region 變數宣告

        #endregion

        #region 屬性宣告

        #endregion

        //建構式
        public CBRequestTypes()
        {
        }

        /// <summary>
        /// Copies references to the other collection's items, not the items themselves; a null
        /// argument throws when AddRange reads its Count.
        /// </summary>
        public CBRequestTypes(CBRequestTypes objs)
        {
            AddRange(objs);
        }

        public CBRequestTypes(CBRequestType[] arrObj)
        {
            AddRange(arrObj);
        }

        #region 新增方法

        //新增集合之修改屬性
        public int NextAddedOrder
        {
            get { return m_NextAddedOrderNo; }
        }

        private int m_NextAddedOrderNo = 1;

        #endregion

        #region 存取屬性

        //集合中依索引回傳物件
        public CBRequestType this[int index]
        {
            // Read-only indexer; an index outside 0 to Count-1 throws from the underlying list.
            get { return (CBRequestType)this.List[index]; }
        }

        //判斷物件是否存在集合中
        public bool Contains(CBRequestType obj)
        {
            // Contains, IndexOf and Remove find items through the list's Equals comparison, which
            // is reference identity unless the entity overrides Equals.
            return this.List.Contains(obj);
        }

        //判斷物件在集合中的索引位置
        public int IndexOf(CBRequestType obj)
        {
            return this.List.IndexOf(obj);
        }

        //新增物件至集合
        public int Add(CBRequestType obj)
        {
            // Returns the new item's position. Through CollectionBase a null item is rejected with
            // ArgumentNullException, while the same object can be added more than once.
            return this.List.Add(obj);
        }

        //新增集合至集合
        public void AddRange(CBRequestTypes objs)
        {
            for (int i = 0; i < objs.Count; i++)
            {
                CBRequestType loObj = (CBRequestType)objs.List[i];
                this.Add(loObj);
            }
        }

        //新增物件陣列至集合
        public void AddRange(CBRequestType[] arrObj)
        {
            for (int i = 0; i < arrObj.Length; i++)
            {
                CBRequestType loObj = arrObj[i];
                this.Add(loObj);
            }
        }
        //在指定索引位置中插入物件至集合
        public void Insert(int index, CBRequestType obj)
        {
            // index may equal Count, which appends; a larger index throws.
            this.List.Insert(index, obj);
        }

        //移除集合內指定索引值的物件
        public void Remove(CBRequestType obj)
        {
            // Removes the first matching occurrence only. Through CollectionBase, removing an
            // object that is not in the list throws ArgumentException.
            this.List.Remove(obj);
        }


        //將集合複製到指定的陣列
        public void CopyTo(CBRequestType[] arrObj, int index)
        {
            // The target array needs room from index onward for every item, or the copy throws.
            this.List.CopyTo(arrObj, index);
        }

        //依條件查覺物件
        public CBRequestType Find(string psReqCode)
        {
            CBRequestType loObj = null;
            // Linear search with an exact == comparison on ReqCode. The first match wins, and null
            // comes back when nothing matches.
            for (int i = 0; i < Count; i++)
            {
                if (((CBRequestType)this.List[i]).ReqCode == psReqCode)
                {
                    loObj = (CBRequestType)this.List[i];
                    break;
                }
            }
            return loObj;
        }

        #endregion

        #region 取得枚舉值

        /// <summary>
        /// 取得列舉值
        /// </summary>
        public CBRequestTypesEnumerator GetEnumerator()
        {
            // foreach binds to this public method by pattern, so loops over the collection get
            // typed CBRequestType items without a cast.
            return new CBRequestTypesEnumerator(this);
        }

        #endregion
    }

    #region 集合枚舉

    /// <summary>
    /// CBRequestTypesEnumerator 的摘要描述。
    /// </summary>
    public class CBRequestTypesEnumerator : System.Collections.IEnumerator
    {
        /// <summary>
        /// The inner list's own enumerator; every member here forwards to it.
        /// </summary>
        private System.Collections.IEnumerator _enumerator;

        private System.Collections.IEnumerable _temp;

        //建構式
        public CBRequestTypesEnumerator(CBRequestTypes mappings)
        {
            _temp = (System.Collections.IEnumerable)mappings;
            // The IEnumerable cast reaches CollectionBase's enumerator over the inner list, not
            // the GetEnumerator above, so this does not recurse. Changing the list during
            // enumeration makes the next MoveNext throw.
            _enumerator = _temp.GetEnumerator();
        }

        public CBRequestType Current
        {
            // Casts the current item back to CBRequestType. Reading it before the first MoveNext
            // or after the end throws from the base enumerator.
            get { return (CBRequestType)_enumerator.Current; }
        }

        object System.Collections.IEnumerator.Current
        {
            get { return _enumerator.Current; }
        }

        public bool MoveNext()
        {
            return _enumerator.MoveNext();
        }

        /// <summary>
        /// The public and explicit interface forms share one base enumerator, so calls through
        /// either one move the same position.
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

    #endregion
}
