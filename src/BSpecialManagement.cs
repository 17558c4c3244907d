/*
 * Loads, counts, checks and deletes department special-management rows through CDAL
 * stored-procedure calls, and keeps the results in a typed collection with its own enumerator.
 * Every query except LoadBySql goes to usp_BSpecialManagementSelDel, with a quoted 'zh-tw'
 * argument first, then a quoted mode word such as 'COUNT', 'ONE', 'PAGE' or 'DELETE', then any key
 * values. Each row the reader returns becomes a BSpecialManagement through the inherited
 * DataFromSource and is added to a BSpecialManagements, whose Add stamps an increasing
 * AddedOrderNo on it. Methods that open their own CDAL close it in finally, while Delete leaves a
 * CDAL passed in by the caller open.
 */
using System;
using System.Data;
using System.Collections;
using PelbeRiaDal;

namespace SystemBase
{
    #region BSpecialManagement
    /// <summary>
    /// Adds static loaders and deleters to the entity's fields and Save. Its ClassName hides the
    /// base one, so errors raised here start with "BSpecialManagement", while errors from the
    /// inherited Save start with "BSpecialManagementEntity".
    /// </summary>
    [Serializable]
    public class BSpecialManagement : BSpecialManagementEntity
    {
        public static readonly new string ClassName = "BSpecialManagement";
        #region 构造实例
        public BSpecialManagement()
        {

        }
        #endregion

        #region GetCount

        /// <summary>
        /// 返回dbo.BSpecialManagement记录总数
        /// </summary>
        public static int GetCount()
        {
            int result = 0;
            CDAL oDal = null;
            try
            {
                oDal = new CDAL();
                oDal.CmdType = CmdType.StoredProcedure;
                // Returns whatever integer ExecInt yields for the 'COUNT' mode. Any failure
                // throws, so a 0 here comes from the call itself and is not a fallback.
                result = oDal.ExecInt("usp_BSpecialManagementSelDel", "'zh-tw'", "'COUNT'");
            }
            catch (Exception e)
            {
                // The new Exception carries only the original message, prefixed with class and
                // method name. Callers can neither catch the original exception type nor see its
                // inner stack.
                throw new Exception(ClassName + ".GetCount:Error occurred.-->" + e.Message);
            }
            finally
            {
                // Runs on success and on failure, so the connection this method opened is always
                // released before returning or rethrowing.
                oDal.CloseConn();
            }
            return result;
        }

        #endregion

        public static bool Exists(string deptCode, string levelCode)
        {
            bool result = false;
            CDAL oDal = null;
            try
            {
                oDal = new CDAL();
                oDal.CmdType = CmdType.StoredProcedure;
                // The 'EXISTS' mode answers whether a row with this department and level code pair
                // exists. Both keys go through CUtility.Quote, as in the other key-pair calls.
                result = oDal.ExecBoolean("usp_BSpecialManagementSelDel", "'zh-tw'", "'EXISTS'", CUtility.Quote(deptCode), CUtility.Quote(levelCode));
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".Exists:Error occurred.-->" + e.Message);
            }
            finally
            {
                oDal.CloseConn();
            }
            return result;
        }

        #region Load

        /// <summary>
        /// 加载dbo.BSpecialManagement一条记录
        /// </summary>
        public bool Load(string deptCode, string levelCode)
        {
            // Fills this instance instead of returning a new one. On a miss, false is returned and
            // the current field values are kept.
            IDataReader myReader = null;
            CDAL oDal = null;
            bool bolRes = false;
            try
            {
                oDal = new CDAL();
                oDal.CmdType = CmdType.StoredProcedure;
                myReader = oDal.ExecReader("usp_BSpecialManagementSelDel", "'zh-tw'", "'ONE'", CUtility.Quote(deptCode), CUtility.Quote(levelCode));

                // Only the first row is read. Any further rows returned by the 'ONE' mode are
                // ignored.
                if (myReader.Read())
                {
                    // DataFromSource also clears IsNewAdded and IsDeleted, so a later Save on this
                    // object sends EDIT rather than NEW.
                    DataFromSource(myReader);
                    bolRes = true;
                }
                else
                {
                    bolRes = false;
                }
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".Load:Error occurred.-->" + e.Message);
            }
            finally
            {
                // Releases the reader first and then the connection. The null check covers an
                // ExecReader failure that left no reader to close.
                if (myReader != null)
                {
                    if (!(myReader.IsClosed))
                        myReader.Close();

                    myReader.Dispose();
                }
                oDal.CloseConn();
            }
            return bolRes;
        }

        /// <summary>
        /// 加载dbo.BSpecialManagements页记录
        /// </summary>
        public static BSpecialManagements LoadPage(int pageIndex, int pageSize)
        {
            BSpecialManagement mObj;
            BSpecialManagements mObjs = null;
            IDataReader myReader = null;
            CDAL oDal = null;
            try
            {
                mObjs = new BSpecialManagements();
                oDal = new CDAL();
                oDal.CmdType = CmdType.StoredProcedure;
                // Page index and size are passed unquoted as integers. Which rows make up a page
                // is decided entirely by the procedure's 'PAGE' mode.
                myReader = oDal.ExecReader("usp_BSpecialManagementSelDel", "'zh-tw'", "'PAGE'", pageIndex, pageSize);
                while (myReader.Read())
                {
                    // Each row gets a new instance, so every collection entry is a separate
                    // object. Add numbers them 1, 2, 3 in reader order.
                    mObj = new BSpecialManagement();
                    mObj.DataFromSource(myReader);
                    mObjs.Add(mObj);
                    mObj = null;
                } //while
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".LoadPage:" + e.Message);
            }
            finally
            {
                if (myReader != null)
                {
                    if (!(myReader.IsClosed))
                        myReader.Close();

                    myReader.Dispose();
                }
                oDal.CloseConn();
            }
            // An empty result gives an empty collection, not null, because the collection is
            // created before the query runs.
            return mObjs;
        }


        /// <summary>
        /// Runs sqlStr as plain command text with no added parameters. The returned columns must
        /// include every name DataFromSource reads, or the read fails and is rethrown with the
        /// LoadBySql prefix.
        /// </summary>
        public static BSpecialManagements LoadBySql(string sqlStr)
        {
            BSpecialManagement mObj;
            BSpecialManagements mObjs = null;
            IDataReader myReader = null;
            CDAL oDal = null;
            try
            {
                mObjs = new BSpecialManagements();
                oDal = new CDAL();
                oDal.CmdType = CmdType.Text;
                myReader = oDal.ExecReader(sqlStr);
                while (myReader.Read())
                {
                    mObj = new BSpecialManagement();
                    mObj.DataFromSource(myReader);
                    mObjs.Add(mObj);
                    mObj = null;
                } //while
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".LoadBySql:" + e.Message);
            }
            finally
            {
                if (myReader != null)
                {
                    if (!(myReader.IsClosed))
                        myReader.Close();

                    myReader.Dispose();
                }
                oDal.CloseConn();
            }
            return mObjs;
        }
        /// <summary>
        /// 加载dbo.BSpecialManagement一条记录
        /// </summary>
        public bool Load(int nRowID)
        {
            IDataReader myReader = null;
            CDAL oDal = null;
            bool bolRes = false;
            try
            {
                oDal = new CDAL();
                oDal.CmdType = CmdType.StoredProcedure;
                // Uses the same 'ONE' mode as the key-pair overload, but sends the row number as a
                // single unquoted argument.
                myReader = oDal.ExecReader("usp_BSpecialManagementSelDel", "'zh-tw'", "'ONE'", nRowID);

                if (myReader.Read())
                {
                    DataFromSource(myReader);
                    bolRes = true;
                }
                else
                {
                    bolRes = false;
                }
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".Load:Error occurred.-->" + e.Message);
            }
            finally
            {
                if (myReader != null)
                {
                    if (!(myReader.IsClosed))
                        myReader.Close();

                    myReader.Dispose();
                }
                oDal.CloseConn();
            }
            return bolRes;
        }
        /// <summary>
        /// Takes the same two keys as Load, but uses the 'ONE2' mode and collects every returned
        /// row instead of only the first. Its errors carry the LoadAll prefix.
        /// </summary>
        public static BSpecialManagements Loadby(string deptCode, string levelCode)
        {
            BSpecialManagement mObj;
            BSpecialManagements mObjs = null;
            IDataReader myReader = null;
            CDAL oDal = null;
            try
            {
                mObjs = new BSpecialManagements();
                oDal = new CDAL();
                oDal.CmdType = CmdType.StoredProcedure;
                myReader = oDal.ExecReader("usp_BSpecialManagementSelDel", "'zh-tw'", "'ONE2'", CUtility.Quote(deptCode), CUtility.Quote(levelCode));
                while (myReader.Read())
                {
                    mObj = new BSpecialManagement();
                    mObj.DataFromSource(myReader);
                    mObjs.Add(mObj);
                    mObj = null;
                } //while
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".LoadAll:" + e.Message);
            }
            finally
            {
                if (myReader != null)
                {
                    if (!(myReader.IsClosed))
                        myReader.Close();

                    myReader.Dispose();
                }
                oDal.CloseConn();
            }
            return mObjs;
        }
        /// <summary>
        /// 加载dbo.BSpecialManagements记录
        /// </summary>
        public static BSpecialManagements LoadAll()
        {
            BSpecialManagement mObj;
            BSpecialManagements mObjs = null;
            IDataReader myReader = null;
            CDAL oDal = null;
            try
            {
                mObjs = new BSpecialManagements();
                oDal = new CDAL();
                oDal.CmdType = CmdType.StoredProcedure;
                // The 'ALL' mode takes no key arguments, and the whole result is materialised into
                // memory before returning.
                myReader = oDal.ExecReader("usp_BSpecialManagementSelDel", "'zh-tw'", "'ALL'");
                while (myReader.Read())
                {
                    mObj = new BSpecialManagement();
                    mObj.DataFromSource(myReader);
                    mObjs.Add(mObj);
                    mObj = null;
                } //while
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".LoadAll:" + e.Message);
            }
            finally
            {
                if (myReader != null)
                {
                    if (!(myReader.IsClosed))
                        myReader.Close();

                    myReader.Dispose();
                }
                oDal.CloseConn();
            }
            return mObjs;
        }
        #endregion


        #region Delete
        /// <summary>
        /// Deletes by department and level code through the 'DELETE' mode. Pass an open CDAL to run
        /// on that connection, which is left open, or null to have one opened and closed here.
        /// Returns true whenever no exception is thrown.
        /// </summary>
        public static bool Delete(CDAL paramDal, string deptCode, string levelCode)
        {
            bool bolRes = true;
            CDAL oDal;
            if (paramDal == null)
            {
                oDal = new CDAL();
            }
            else
            { oDal = paramDal; }
            try
            {
                oDal.CmdType = CmdType.StoredProcedure;
                oDal.ExecNonQuery("usp_BSpecialManagementSelDel", "'zh-tw'", "'DELETE'", CUtility.Quote(deptCode), CUtility.Quote(levelCode));
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".Delete:Error occurred.-->" + e.Message);
            }
            finally
            {
                // Only a connection this method created is closed. A CDAL passed in belongs to the
                // caller, who may run further calls on it.
                if (paramDal == null)
                {
                    oDal.CloseConn();
                }
            }
            return bolRes;
        }
        /// <summary>
        /// Deletes by row number through the 'DELETE2' mode, with the same CDAL ownership rule and
        /// result as the key-pair overload.
        /// </summary>
        public static bool Delete(CDAL paramDal, int nRowID)
        {
            bool bolRes = true;
            CDAL oDal;
            if (paramDal == null)
            {
                oDal = new CDAL();
            }
            else
            { oDal = paramDal; }
            try
            {
                oDal.CmdType = CmdType.StoredProcedure;
                oDal.ExecNonQuery("usp_BSpecialManagementSelDel", "'zh-tw'", "'DELETE2'", nRowID);
            }
            catch (Exception e)
            {
                throw new Exception(ClassName + ".Delete:Error occurred.-->" + e.Message);
            }
            finally
            {
                if (paramDal == null)
                {
                    oDal.CloseConn();
                }
            }
            return bolRes;
        }
        #endregion
    }
    #endregion

    #region BSpecialManagements
    /// <summary>
    /// Non-generic list of BSpecialManagement items. It stamps every item added or inserted through
    /// its members with the next AddedOrderNo from a counter that starts at 1.
    /// </summary>
    [Serializable]
    public class BSpecialManagements : System.Collections.CollectionBase
    {
        /// <summary>
        /// Nothing in this class lowers or resets the counter, so numbers keep rising after Remove.
        /// For example, add a (1), add b (2), remove a, add c, and c gets 3.
        /// </summary>
        private int _nextAddedOrderNo = 1;
        /// <summary>
        /// The number the next Add or Insert will assign, not the item count.
        /// </summary>
        public int NextAddedOrder
        {
            get
            {
                return _nextAddedOrderNo;
            }
        }

        public BSpecialManagements() { }
        /// <summary>
        /// Adds the same instances, not copies, and Add re-stamps them. Their AddedOrderNo
        /// therefore changes in the source collection too; for example, source items numbered 3 and
        /// 4 become 1 and 2.
        /// </summary>
        public BSpecialManagements(BSpecialManagements objs)
        {
            for (int i = 0; i < objs.Count; i++)
            {
                BSpecialManagement mObj = (BSpecialManagement)objs.List[i];
                this.Add(mObj);
            }
        }
        /// <summary>
        /// Works like the copy constructor but reads from an array. A null element fails inside Add
        /// when its AddedOrderNo is set.
        /// </summary>
        public BSpecialManagements(BSpecialManagement[] arrObj)
        {
            for (int i = 0; i < arrObj.Length; i++)
            {
                BSpecialManagement mObj = arrObj[i];
                this.Add(mObj);
            }
        }
        public BSpecialManagement this[int index]
        {
            get
            {
                // The cast holds for items that went in through this class's members, since each
                // of them accepts only BSpecialManagement.
                return ((BSpecialManagement)this.List[index]);
            }
        }

        public bool Contains(BSpecialManagement obj)
        {
            return this.List.Contains(obj);
        }

        public int IndexOf(BSpecialManagement obj)
        {
            return (this.List.IndexOf(obj));
        }

        public int Add(BSpecialManagement obj)
        {
            // Overwrites any AddedOrderNo the item already had, then appends it. The return value
            // is the new index from IList.Add.
            obj.AddedOrderNo = _nextAddedOrderNo;
            _nextAddedOrderNo++;
            return (this.List.Add(obj));
        }
        public void AddRange(BSpecialManagements objs)
        {
            // Each item goes through Add, so items moved from another collection are renumbered in
            // this one's sequence.
            for (int i = 0; i < objs.Count; i++)
            {
                BSpecialManagement mObj = (BSpecialManagement)objs.List[i];
                this.Add(mObj);
            }
        }
        public void AddRange(BSpecialManagement[] arrObj)
        {
            for (int i = 0; i < arrObj.Length; i++)
            {
                BSpecialManagement mObj = arrObj[i];
                this.Add(mObj);
            }
        }

        public void Insert(int index, BSpecialManagement obj)
        {
            // The order number follows call order, not position. After Add a (1), Add b (2) and
            // Insert(0, c), c sits at index 0 but has AddedOrderNo 3.
            obj.AddedOrderNo = _nextAddedOrderNo;
            _nextAddedOrderNo++;
            this.List.Insert(index, obj);
        }
        public void Remove(BSpecialManagement obj)
        {
            this.List.Remove(obj);
        }
        public void CopyTo(BSpecialManagement[] arrObj, int index)
        {
            this.List.CopyTo(arrObj, index);
        }

        /// <summary>
        /// Linear scan that returns the first item whose DeptCode and LevelCode both equal the
        /// arguments under ordinal, case-sensitive comparison, or null if none match. Loaded values
        /// are trimmed, so pass trimmed keys.
        /// </summary>
        public BSpecialManagement Find(string deptCode, string levelCode)
        {
            BSpecialManagement foundedObj = null;
            for (int i = 0; i < this.Count; i++)
            {
                if (((BSpecialManagement)this.List[i]).DeptCode == deptCode && ((BSpecialManagement)this.List[i]).LevelCode == levelCode)
                {
                    foundedObj = ((BSpecialManagement)this.List[i]);
                    break;
                }
            }
            return foundedObj;
        }
        /// <summary>
        /// Looks items up by the stamped number, which stays with an item when earlier items are
        /// removed, unlike its index. Returns the first match or null.
        /// </summary>
        public BSpecialManagement FindByOrder(int pnAddedOrderNo)
        {
            BSpecialManagement foundedObj = null;
            for (int i = 0; i < this.Count; i++)
            {
                if (((BSpecialManagement)this.List[i]).AddedOrderNo == pnAddedOrderNo)
                {
                    foundedObj = ((BSpecialManagement)this.List[i]);
                    break;
                }
            }
            return foundedObj;
        }
        /// <summary>
        /// Hides CollectionBase's enumerator, so foreach over a variable typed BSpecialManagements
        /// yields typed items. Through an IEnumerable reference, the base enumerator is used
        /// instead.
        /// </summary>
        public new BSpecialManagementsEnumerator GetEnumerator()
        {
            return new BSpecialManagementsEnumerator(this);
        }
    }

    #endregion

    #region BSpecialManagementsEnumerator

    /// <summary>
    /// Thin typed wrapper over the collection's untyped enumerator. Every member forwards to it,
    /// and Current casts the item to BSpecialManagement.
    /// </summary>
    public class BSpecialManagementsEnumerator : object, IEnumerator
    {

        private IEnumerator _enumerator;
        private IEnumerable _temp;

        public BSpecialManagementsEnumerator(BSpecialManagements mappings)
        {

            // The cast to IEnumerable reaches CollectionBase's enumerator. Calling the hiding
            // GetEnumerator instead would construct another wrapper, whose constructor would do
            // the same again, endlessly.
            this._temp = ((IEnumerable)(mappings));
            this._enumerator = this._temp.GetEnumerator();
        }

        public BSpecialManagement Current
        {
            get
            {
                return ((BSpecialManagement)(_enumerator.Current));
            }
        }

        object IEnumerator.Current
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
        /// These explicit implementations repeat the public members and are the ones called when
        /// the object is held as an IEnumerator.
        /// </summary>
        bool IEnumerator.MoveNext()
        {
            return _enumerator.MoveNext();
        }

        public void Reset()
        {
            _enumerator.Reset();
        }

        void IEnumerator.Reset()
        {
            _enumerator.Reset();
        }
    }
    #endregion

}
