/*
 * Reads and deletes user-type records and keeps them in typed lists. CPubUserType adds data access
 * to the entity it inherits. Its two Load methods fill the object itself by user ID or by RowID,
 * while the three static Load methods build a CPubUserTypes list by passing each row through
 * DataFromSource. Every data method opens its own CDAL and closes it in a finally block.
 * CPubUserTypes is a typed list over CollectionBase, and CPubUserTypesEnumerator wraps the base
 * enumerator so foreach yields CPubUserType items.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using PelbeRiaDal;
using System.Collections.Generic;

namespace SystemBase
{
    #region CPubUserType
    [Serializable]
    public class CPubUserType : CPubUserTypeEntity
    {
        /// <summary>
        /// Used as the prefix of the messages that this class's catch blocks wrap into a new
        /// Exception.
        /// </summary>
        public static readonly string ClassName = "CPubUserType";

        // Constructor 區
        public CPubUserType()
        {
        }

        /// <summary>
        /// The found flag from Load is dropped here; to learn whether a row matched, construct with
        /// no arguments and call Load directly. No match leaves the object as constructed.
        /// </summary>
        public CPubUserType(string empNo)
        {
            Load(empNo);
        }

        #region::靜態方法

        /// <summary>
        ///	檢查UserType是否有建立。<br>
        /// </summary>		
        public static bool Exists(decimal pdRowID)
        {
            // Returns whatever the procedure's EXISTS action yields for this RowID; a failure is
            // rethrown with the class and method name, and the CDAL is closed in finally.
            bool lbExists = false;
            CDAL loDAL = null;

            try
            {
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;
                lbExists = loDAL.ExecBoolean("PubUserTypeSelDel_sp", "'zh-tw'", "'EXISTS'", pdRowID);
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".Exists:Error occurred.-->" + e.Message);
            }
            finally
            {
                loDAL.CloseConn();
            }

            return lbExists;
        }
        /// <summary>
        ///		根據員工代號 (UserID) 取得 UserType 資料。
        /// </summary>
        /// <param name="empNo">員工代號</param>
        /// <returns></returns>
        public bool Load(string empNo)
        {
            IDataReader loidr = null;
            CDAL loDAL = null;
            bool lbFound = false;

            try
            {
                loDAL = new CDAL();
                // Uses a parameterized text query on the CDAL's connection instead of the shared
                // procedure, so empNo is bound as data and never spliced into the SQL.
                SqlCommand loCmd = new SqlCommand("select * from PubUserType where UserID=@UserID", loDAL.Connection);
                // A null empNo is bound as an empty string rather than DBNull.
                loCmd.Parameters.Add("@UserID", SqlDbType.VarChar, 50).Value = empNo == null ? "" : empNo;
                loidr = loCmd.ExecuteReader();

                // Only the first row is used; with no row the object keeps its current values and
                // false comes back.
                if (loidr.Read())
                {
                    this.DataFromSource(loidr);
                    lbFound = true;
                }
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".Load:Error occurred.-->" + e.Message);
            }
            finally
            {
                // The reader is closed and disposed before CloseConn, whether a row was found,
                // none matched or an exception was thrown.
                if (loidr != null)
                {
                    if (!loidr.IsClosed) loidr.Close();
                    loidr.Dispose();
                }
                loDAL.CloseConn();
            }

            return lbFound;
        }
        /// <summary>
        ///		根據 RowID 取得 UserType 資料。
        /// </summary>
        /// <param name="pdRowID">RowID</param>
        /// <returns></returns>
        public bool Load(decimal pdRowID)
        {
            IDataReader loidr = null;
            CDAL loDAL = null;
            bool lbFound = false;

            try
            {
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;
                // The 'ONE' action of the shared user-type procedure, keyed by RowID.
                loidr = loDAL.ExecReader("PubUserTypeSelDel_sp", "'zh-tw'", "'ONE'", pdRowID);

                if (loidr.Read())
                {
                    this.DataFromSource(loidr);
                    lbFound = true;
                }
                else
                {
                    lbFound = false;
                }
            }

            catch (Exception e)
            {
                throw new Exception(ClassName + ".Load:Error occurred.-->" + e.Message);
            }
            finally
            {
                if (loidr != null)
                {
                    if (!loidr.IsClosed) loidr.Close();
                    loidr.Dispose();
                }
                loDAL.CloseConn();
            }

            return lbFound;
        }
        /// <summary>
        /// Returns the rows of the procedure's PAGE action for the given index and size, both
        /// passed on unchanged; a page with no rows yields an empty list, not null.
        /// </summary>
        public static CPubUserTypes LoadPage(int pnPageIndex, int pnPageSize)
        {
            CPubUserType loo;
            CPubUserTypes loos = null;
            IDataReader loidr = null;
            CDAL loDAL = null;

            try
            {
                loos = new CPubUserTypes();
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;
                loidr = loDAL.ExecReader("PubUserTypeSelDel_sp", "'zh-tw'", "'PAGE'", pnPageIndex, pnPageSize);
                while (loidr.Read())
                {
                    // A fresh object per row is needed because the list holds references; reusing
                    // one instance would leave every entry equal to the last row.
                    loo = new CPubUserType();
                    loo.DataFromSource(loidr);
                    loos.Add(loo);

                    loo = null;
                }
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".LoadPage:" + e.Message);
            }
            finally
            {
                if (loidr != null)
                {
                    if (!loidr.IsClosed) loidr.Close();
                    loidr.Dispose();
                }
                loDAL.CloseConn();
            }
            return loos;
        }
        /// <summary>
        /// Runs the caller's SQL text as given, without parameters, and maps each row through
        /// DataFromSource, so the query must return the columns that method reads.
        /// </summary>
        public static CPubUserTypes LoadBySql(string psSql)
        {
            CPubUserType loo;
            CPubUserTypes loos = null;
            IDataReader loidr = null;
            CDAL loDAL = null;

            try
            {
                loos = new CPubUserTypes();
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.Text;

                loidr = loDAL.ExecReader(psSql);
                while (loidr.Read())
                {
                    loo = new CPubUserType();
                    loo.DataFromSource(loidr);
                    loos.Add(loo);

                    loo = null;
                }
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".LoadBySql:" + e.Message);
            }
            finally
            {
                if (loidr != null)
                {
                    if (!loidr.IsClosed) loidr.Close();
                    loidr.Dispose();
                }
                loDAL.CloseConn();
            }
            return loos;
        }

        /// <summary>
        /// Same row-to-list loop as LoadPage, over the procedure's ALL action; no rows gives an
        /// empty list.
        /// </summary>
        public static CPubUserTypes LoadAll()
        {
            CPubUserType loo;
            CPubUserTypes loos = null;
            IDataReader loidr = null;
            CDAL loDAL = null;

            try
            {
                loos = new CPubUserTypes();
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;
                loidr = loDAL.ExecReader("PubUserTypeSelDel_sp", "'zh-tw'", "'ALL'");
                while (loidr.Read())
                {
                    loo = new CPubUserType();
                    loo.DataFromSource(loidr);
                    loos.Add(loo);

                    loo = null;
                }
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".LoadAll:" + e.Message);
            }
            finally
            {
                if (loidr != null)
                {
                    if (!loidr.IsClosed) loidr.Close();
                    loidr.Dispose();
                }
                loDAL.CloseConn();
            }
            return loos;
        }
        /// <summary>
        ///		刪除指定的UserType紀錄。
        /// </summary>
        /// <param name="pdRowID">RowID</param>
        /// <param name="psLUpBy">LUpBy</param>
        public static bool Delete(decimal pdRowID, string psLUpBy)
        {
            // A zero RowID is refused before any connection is opened.
            if (pdRowID == 0) throw new Exception(ClassName + ".Delete:RowID can not be empty.");
            CDAL loDAL = null;

            try
            {
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;
                // psLUpBy goes to the procedure as an extra argument after the RowID; the method
                // returns true whenever no exception occurs.
                loDAL.ExecNonQuery("PubUserTypeSelDel_sp", "'zh-tw'", "'DELETE'", pdRowID, psLUpBy);
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".Delete:" + e.Message);
            }
            finally
            {
                loDAL.CloseConn();
            }
            return true;
        }
        //查詢會員的類型
        public static bool HasGroupPermission(string userID)
        {
            // The user ID is formatted by CUtility.ToSQL and concatenated into the SQL text; the
            // result is true as soon as one PubUserType row has UserType 2 for that user.
            string sql = "select * from pubUserType  where UserType=2 and UserID=" + CUtility.ToSQL(userID);
            // The CDAL is created outside the try, so the finally closes it on every path,
            // including after the return.
            CDAL loDAL = new CDAL();
            try
            {
                bool lbHasPermission = false;
                loDAL.CmdType = CmdType.Text;
                IDataReader loidr = loDAL.ExecReader(sql);
                if (loidr.Read())
                {
                    lbHasPermission = true;
                }
                return lbHasPermission;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                loDAL.CloseConn();
            }
        }
        #endregion
    }
    #endregion

    #region CPubUserTypes
    /// <summary>
    /// A CollectionBase list typed to CPubUserType: the typed methods wrap the base List, and
    /// foreach uses the typed enumerator below.
    /// </summary>
    [Serializable]
    public class CPubUserTypes : CollectionBase
    {
        // 用來記錄 INDEX
        private int m_NextAddedOrderNo = 1;
        #region::Property
        /// <summary>
        ///		返回下次新增的 ADDED ORDER NO。
        /// </summary>
        public int NextAddedOrder
        {
            // Starts at 1; Add, AddRange and Insert leave it unchanged.
            get { return this.m_NextAddedOrderNo; }
        }

        #endregion
        #region::Constructor & Destructor

        /// <summary>
        ///		UserTypes。
        /// </summary>
        public CPubUserTypes()
        {
        }
        /// <summary>
        ///		UserTypes。
        /// </summary>
        public CPubUserTypes(CPubUserTypes objs)
        {
            // Copies references, not objects: both lists then hold the same CPubUserType
            // instances, so a change to an item shows in both.
            this.AddRange(objs);
        }
        /// <summary>
        ///		UserTypes。
        /// </summary>
        public CPubUserTypes(CPubUserType[] arrObj)
        {
            this.AddRange(arrObj);
        }
        #endregion
        #region::Public Method
        /// <summary>
        ///		產生指定行號的項目。
        /// </summary>
        /// <param name="index">文件中的指定行</param>
        /// <returns></returns>
        public CPubUserType this[int index]
        {
            get
            {
                // An index outside 0..Count-1 throws ArgumentOutOfRangeException from the base
                // list.
                return (CPubUserType)this.List[index];
            }
        }
        /// <summary>
        ///		尋找是否已經存在相同的文件型態。			
        /// </summary>
        /// <param name="obj">文件中的指定行</param>
        /// <returns></returns>
        public bool Contains(CPubUserType obj)
        {
            // Matching goes through the items' Equals, as in the base list.
            return (this.List.Contains(obj));
        }
        /// <summary>
        ///	尋找指定 UserType 的 Index。
        /// </summary>
        /// <param name="obj">文件中的指定行</param>
        /// <returns></returns>
        public int IndexOf(CPubUserType obj)
        {
            // Returns -1 when obj is not in the list.
            return this.List.IndexOf(obj);
        }
        /// <summary>
        ///		新增一個項目至集合的尾端。
        /// </summary>
        /// <param name="obj">文件</param>
        ///<returns></returns>
        public int Add(CPubUserType obj)
        {
            // Returns the index obj landed at, which is the Count before the call.
            return this.List.Add(obj);
        }
        /// <summary>新增 UserTypes 。</summary>			
        public void AddRange(CPubUserTypes objs)
        {
            // objs.Count is read on each pass; a null objs throws NullReferenceException.
            for (int i = 0; i < objs.Count; i++)
            {
                CPubUserType obj = (CPubUserType)objs.List[i];
                this.Add(obj);
            }
        }
        /// <summary>新增 UserTypes 陣列。</summary>			
        public void AddRange(CPubUserType[] arrObj)
        {
            for (int i = 0; i < arrObj.Length; i++)
            {
                CPubUserType obj = arrObj[i];
                this.Add(obj);
            }
        }
        /// <summary>
        ///		插入 UserType 至集合中指定的索引處。
        /// </summary>
        /// <param name="index">index</param>
        /// <param name="obj">UserType</param>	
        public void Insert(int index, CPubUserType obj)
        {
            // index may equal Count to append; anything below 0 or above Count throws
            // ArgumentOutOfRangeException.
            this.List.Insert(index, obj);
        }
        /// <summary>
        ///		從集合中移除特定 UserType 物件的第一個符合項。
        /// </summary>
        /// <param name="obj">UserType</param>
        public void Remove(CPubUserType obj)
        {
            // CollectionBase throws ArgumentException when obj is not in the list.
            this.List.Remove(obj);
        }
        /// <summary>
        ///		將整個集合複製到相容的一維陣列，並從目標陣列的指定索引處開始。
        /// </summary>
        /// <param name="arrObj">陣列</param>
        /// <param name="index">index</param>
        public void CopyTo(CPubUserType[] arrObj, int index)
        {
            // The array needs room from index onward for every item, or the base list throws.
            this.List.CopyTo(arrObj, index);
        }
        /// <summary>	
        ///		取得列舉。
        ///	</summary>	
        public CPubUserTypesEnumerator GetEnumerator()
        {
            // Hides CollectionBase.GetEnumerator, so foreach over a CPubUserTypes variable gets
            // typed items; through an IEnumerable reference the base enumerator is used instead.
            return new CPubUserTypesEnumerator(this);
        }

        #endregion
    }
    #endregion

    #region CPubUserTypesEnumerator
    /// <summary>
    /// Forwards every call to the base list's enumerator and only adds a typed Current.
    /// </summary>
    public class CPubUserTypesEnumerator : System.Collections.IEnumerator
    {
        private System.Collections.IEnumerator _enumerator;
        private IEnumerable _temp;

        public CPubUserTypesEnumerator(CPubUserTypes mappings)
        {
            // The cast reaches CollectionBase's own GetEnumerator, not the hiding method on
            // CPubUserTypes, so building this enumerator does not call itself again.
            _temp = ((IEnumerable)(mappings));
            this._enumerator = _temp.GetEnumerator();
        }

        public CPubUserType Current
        {
            get
            {
                // Before the first MoveNext or after the end, the base enumerator throws
                // InvalidOperationException.
                return ((CPubUserType)(_enumerator.Current));
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return _enumerator.Current;
            }
        }

        /// <summary>
        /// Changing the list during enumeration makes the next MoveNext throw
        /// InvalidOperationException.
        /// </summary>
        public bool MoveNext()
        {
            return _enumerator.MoveNext();
        }

        bool IEnumerator.MoveNext()
        {
            return _enumerator.MoveNext();
        }

        public void Reset()
        {
            // Goes back to before the first item, so MoveNext must run again before Current is
            // read.
            _enumerator.Reset();
        }

        void IEnumerator.Reset()
        {
            _enumerator.Reset();
        }
    }
    #endregion
}
