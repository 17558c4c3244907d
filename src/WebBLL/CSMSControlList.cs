/*
 * Counts, checks, loads and deletes SMS control list rows through one stored procedure, whose
 * second argument picks the mode: COUNT, EXISTS, ONE, ONE2, PAGE, ALL or DELETE. Loaded rows are
 * kept in a typed collection. Each read method opens its own CDAL and closes it, along with any
 * reader, in finally; Delete alone accepts a caller's CDAL and leaves that one open. Rows move
 * from the reader into entities through the inherited DataFromSource. The collection stamps each
 * added entity with a rising AddedOrderNo, which FindByOrder searches, and a typed enumerator lets
 * foreach yield entities without casts.
 */
using System;
using System.Data;
using PelbeRiaDal;

namespace WebBLL
{
	/// <summary>
	/// Adds data access to the fields and the DataFromSource method inherited from
	/// CSMSControlListEntity. The instance Load methods fill this object, and the static methods
	/// return new objects or collections.
	/// </summary>
	[Serializable()]
	public class CSMSControlList : CSMSControlListEntity
	{
		public static readonly string ClassName="CSMSControlList";
		
		public CSMSControlList() 
		{
			
		}

        /// <summary>
        /// Returns the integer the procedure gives in COUNT mode. Any failure is rethrown with a
        /// "CSMSControlList.GetCount:Error occurred.--&gt;" prefix, and the connection is closed in
        /// finally either way.
        /// </summary>
        public static int GetCount()
        {
            //Sql資料庫
            int intCount = 0;
            PelbeRiaDal.CDAL oDALHelper = null;

            try
            {
                oDALHelper = new PelbeRiaDal.CDAL();

                oDALHelper.CmdType = PelbeRiaDal.CmdType.StoredProcedure;

                intCount = oDALHelper.ExecInt("SMSControlListSelDel_sp",
                    "'zh-tw'",
                    "'COUNT'");
            }
            catch (Exception exp)
            {
                throw new Exception(ClassName + ".GetCount:Error occurred.-->" + exp.Message);
            }
            finally
            {
                oDALHelper.CloseConn();
            }
            return intCount;
        }
		
		/// <summary>
		/// Returns the procedure's boolean result for this sequence number in EXISTS mode.
		/// </summary>
		public static bool Exists(int pnSeqNO)
		{
            //Sql資料庫
            bool bExists = false;
            PelbeRiaDal.CDAL oDALHelper = null;

            try
            {
                oDALHelper = new PelbeRiaDal.CDAL();

                oDALHelper.CmdType = PelbeRiaDal.CmdType.StoredProcedure;

                bExists = oDALHelper.ExecBoolean("SMSControlListSelDel_sp",
                    "'zh-tw'",
                    "'EXISTS'",//符合條件的id
                    pnSeqNO);
            }
            catch (Exception exp)
            {
                throw new Exception(ClassName + ".Exists:Error occurred.-->" + exp.Message);
            }
            finally
            {
                oDALHelper.CloseConn();
            }
            return bExists;
		}
		
		/// <summary>
		/// Fills this instance from the first row that ONE mode returns for pnSeqNO and ignores any
		/// further rows. When no row comes back it returns false and leaves the fields unchanged,
		/// so check the result before using the object.
		/// </summary>
		public bool Load(int pnSeqNO)
		{
            //Sql資料庫
            IDataReader dr = null;
            PelbeRiaDal.CDAL oDALHelper = null;
            bool blnLoaded = false;

            try
            {
                oDALHelper = new PelbeRiaDal.CDAL();

                oDALHelper.CmdType = PelbeRiaDal.CmdType.StoredProcedure;

                dr = oDALHelper.ExecReader("SMSControlListSelDel_sp",
                    "'zh-tw'",
                    "'ONE'",//要幾筆
                    pnSeqNO);

                if (dr.Read())
                {
                    DataFromSource(dr);
                    blnLoaded = true;
                }
                else
                {
                    blnLoaded = false;
                }
            }
            catch (Exception exp)
            {
                throw new Exception(ClassName + ".Load:Error occurred.-->" + exp.Message);
            }
            finally
            {
                // The reader is closed and disposed before the connection, on both the success
                // path and the error path.
                if (dr != null)
                {
                    if (!dr.IsClosed) dr.Close();
                    dr.Dispose();
                }
                oDALHelper.CloseConn();
            }

            return blnLoaded;
		}

        /// <summary>
        /// Passes the page index and size straight to PAGE mode. An empty page gives an empty
        /// collection, not null. Add numbers the entities 1, 2, 3 and so on in reader order.
        /// </summary>
        public static CSMSControlLists LoadPage(int pnPageIndex, int pnPageSize)
        {
            //Sql資料庫
            CSMSControlLists collSMSControlLists = null;
            IDataReader dr = null;
            PelbeRiaDal.CDAL oDALHelper = null;

            try
            {
                collSMSControlLists = new CSMSControlLists();
                oDALHelper = new PelbeRiaDal.CDAL();

                oDALHelper.CmdType = PelbeRiaDal.CmdType.StoredProcedure;

                dr = oDALHelper.ExecReader("SMSControlListSelDel_sp",
                    "'zh-tw'",
                    "'PAGE'",
                    pnPageIndex,
                    pnPageSize);
                while (dr.Read())
                {
                    CSMSControlList objSMSControlList = new CSMSControlList();
                    objSMSControlList.DataFromSource(dr);
                    collSMSControlLists.Add(objSMSControlList);
                    objSMSControlList = null;
                }
            }
            catch (Exception exp)
            {
                throw new Exception(ClassName + ".LoadPage:" + exp.Message);
            }
            finally
            {
                if (dr != null)
                {
                    if (!dr.IsClosed) dr.Close();
                    dr.Dispose();
                }
                oDALHelper.CloseConn();
            }
            return collSMSControlLists;
        }
		
		/// <summary>
		/// Runs psSql as it stands, as command text, so the statement itself must return the
		/// columns DataFromSource reads. The collection is built the same way as in LoadAll.
		/// </summary>
		public static CSMSControlLists LoadBySql(string psSql)
		{
            //Sql資料庫
            CSMSControlLists collSMSControlLists = null;
            IDataReader dataReader = null;
            PelbeRiaDal.CDAL oDALHelper = null;

            try
            {
                collSMSControlLists = new CSMSControlLists();
                oDALHelper = new PelbeRiaDal.CDAL();

                oDALHelper.CmdType = PelbeRiaDal.CmdType.Text;

                dataReader = oDALHelper.ExecReader(psSql);
                while (dataReader.Read())
                {
                    CSMSControlList objSMSControlList = new CSMSControlList();
                    objSMSControlList.DataFromSource(dataReader);
                    collSMSControlLists.Add(objSMSControlList);
                    objSMSControlList = null;
                }
            }
            catch (Exception exp)
            {
                throw new Exception(ClassName + ".LoadBySql:" + exp.Message);
            }
            finally
            {
                if (dataReader != null)
                {
                    if (!dataReader.IsClosed) dataReader.Close();
                    dataReader.Dispose();
                }
                oDALHelper.CloseConn();
            }
            return collSMSControlLists;
		}
		
		/// <summary>
		/// In ALL mode every returned row becomes a new entity in the collection.
		/// </summary>
		public static CSMSControlLists LoadAll()
		{
            //Sql資料庫
            CSMSControlLists collSMSControlLists = null;
            IDataReader dr = null;
            PelbeRiaDal.CDAL oDALHelper = null;

            try
            {
                collSMSControlLists = new CSMSControlLists();
                oDALHelper = new PelbeRiaDal.CDAL();

                oDALHelper.CmdType = PelbeRiaDal.CmdType.StoredProcedure;

                dr = oDALHelper.ExecReader("SMSControlListSelDel_sp",
                    "'zh-tw'",
                    "'ALL'");
                while (dr.Read())
                {
                    CSMSControlList objSMSControlList = new CSMSControlList();
                    objSMSControlList.DataFromSource(dr);
                    collSMSControlLists.Add(objSMSControlList);
                    objSMSControlList = null;
                }
            }
            catch (Exception exp)
            {
                throw new Exception(ClassName + ".LoadAll:" + exp.Message);
            }
            finally
            {
                if (dr != null)
                {
                    if (!dr.IsClosed) dr.Close();
                    dr.Dispose();
                }
                oDALHelper.CloseConn();
            }
            return collSMSControlLists;
		}
		
		/// <summary>
		/// With a caller DAL the connection is left open afterwards, so several deletes can share
		/// it; with null, a DAL is opened and closed here. The return value is true whenever no
		/// exception occurs. The call's result is not inspected, so a missing row still returns
		/// true.
		/// </summary>
		public static bool Delete(CDAL poDAL, int pnSeqNO)
		{
            //Sql資料庫
            bool blnExecuted = true;
            PelbeRiaDal.CDAL oDALHelper;

            if (poDAL == null)
            {
                oDALHelper = new PelbeRiaDal.CDAL();
            }
            else
            {
                oDALHelper = poDAL;
            }

            try
            {
                oDALHelper.CmdType = PelbeRiaDal.CmdType.StoredProcedure;

                oDALHelper.ExecNonQuery("SMSControlListSelDel_sp",
                    "'zh-tw'",
                    "'DELETE'",//符合條件的id
                    pnSeqNO);
            }
            catch (Exception exp)
            {
                throw new Exception(ClassName + ".Delete:Error occurred.-->" + exp.Message);
            }
            finally
            {
                if (poDAL == null)
                {
                    oDALHelper.CloseConn();
                }
            }
            return blnExecuted;
		}

        /// <summary>
        /// Works like Load(int) but selects in ONE2 mode by validation code, which is passed
        /// through CUtility.Quote.
        /// </summary>
        public bool Load(string strValidCode)
        {
            //Sql資料庫
            IDataReader dr = null;
            PelbeRiaDal.CDAL oDALHelper = null;
            bool blnLoaded = false;

            try
            {
                oDALHelper = new PelbeRiaDal.CDAL();

                oDALHelper.CmdType = PelbeRiaDal.CmdType.StoredProcedure;

                dr = oDALHelper.ExecReader("SMSControlListSelDel_sp",
                    "'zh-tw'",
                    "'ONE2'",//要幾筆
                    PelbeRiaDal.CUtility.Quote(strValidCode));

                if (dr.Read())
                {
                    DataFromSource(dr);
                    blnLoaded = true;
                }
                else
                {
                    blnLoaded = false;
                }
            }
            catch (Exception exp)
            {
                throw new Exception(ClassName + ".Load:Error occurred.-->" + exp.Message);
            }
            finally
            {
                if (dr != null)
                {
                    if (!dr.IsClosed) dr.Close();
                    dr.Dispose();
                }
                oDALHelper.CloseConn();
            }

            return blnLoaded;
        }
	}

    /// <summary>
    /// Typed list over CollectionBase that numbers entities as they arrive. Numbering belongs to
    /// each collection instance and starts at 1.
    /// </summary>
    [Serializable()]
    public class CSMSControlLists : System.Collections.CollectionBase
    {
        //Returns the order no that the next added object will get
        public int NextAddedOrder
        {
            get
            {
                return m_NextAddedOrderNo;
            }
        }

        //Holds the next added order no
        private int m_NextAddedOrderNo = 1;

        public CSMSControlLists()
        {
        }

        //Constructor used to add another collection object
        public CSMSControlLists(CSMSControlLists objs)
        {
            // Each item goes through Add and is renumbered from 1. The entities are shared with
            // objs, not copied, so their AddedOrderNo changes in objs as well. objs must not be
            // null.
            for (int i = 0; i < objs.Count; i++)
            {
                CSMSControlList tmpObj = (CSMSControlList)objs.List[i];

                Add(tmpObj);
            }
        }

        //Constructor used to add an array of object
        public CSMSControlLists(CSMSControlList[] arrObj)
        {
            for (int i = 0; i < arrObj.Length; i++)
            {
                CSMSControlList tmpObj = arrObj[i];

                Add(tmpObj);
            }
        }

        /// <summary>
        /// Return the object specify by the index
        /// </summary>
        public CSMSControlList this[int index]
        {
            get
            {
                return (CSMSControlList)(List[index]);
            }
        }

        /// <summary>
        /// Return true if the object exist in the collection
        /// </summary>
        public bool Contains(CSMSControlList obj)
        {
            return List.Contains(obj);
        }

        /// <summary>
        /// Return the index of collection
        /// </summary>
        public int IndexOf(CSMSControlList obj)
        {
            return List.IndexOf(obj);
        }

        /// <summary>
        /// Add a Entity frame to the collection
        /// </summary>
        public int Add(CSMSControlList obj)
        {
            // Overwrites whatever AddedOrderNo the entity already had. The counter only grows, so
            // numbers are never reused after Remove. For example, adding A and B gives 1 and 2;
            // removing A and then adding C gives C the number 3.
            obj.AddedOrderNo = m_NextAddedOrderNo;
            m_NextAddedOrderNo++;

            return List.Add(obj);
        }

        /// <summary>
        /// Add a collection of Entity frame object
        /// </summary>
        public void AddRange(CSMSControlLists objs)
        {
            for (int i = 0; i < objs.Count; i++)
            {
                CSMSControlList tmpObj = (CSMSControlList)objs.List[i];

                Add(tmpObj);
            }
        }

        /// <summary>
        /// Add an array of Entity frame object object
        /// </summary>
        public void AddRange(CSMSControlList[] arrObj)
        {
            for (int i = 0; i < arrObj.Length; i++)
            {
                CSMSControlList tmpObj = arrObj[i];

                Add(tmpObj);
            }
        }

        /// <summary>
        /// Insert an object to the collection
        /// </summary>
        public void Insert(int index, CSMSControlList obj)
        {
            // Insert also takes the next number, so AddedOrderNo records order of arrival, not
            // position. After Add A, Add B and Insert(0, C), the list reads C, A, B, numbered 3,
            // 1, 2.
            obj.AddedOrderNo = m_NextAddedOrderNo;
            m_NextAddedOrderNo++;

            List.Insert(index, obj);
        }

        /// <summary>
        /// Remove an object from the collection
        /// </summary>
        public void Remove(CSMSControlList obj)
        {
            // Neither moves the counter back nor renumbers the remaining entities.
            List.Remove(obj);
        }

        /// <summary>
        /// Copy the collection to the specifed array
        /// </summary>
        public void CopyTo(CSMSControlList[] arrObj, int index)
        {
            List.CopyTo(arrObj, index);
        }

        //依主鍵(來源資料表主鍵)尋找記錄資料
        public CSMSControlList Find(int pnSeqNO)
        {
            // Linear scan that returns the first entity whose SeqNO matches, or null if none does.
            CSMSControlList objRetVal = null;
            for (int i = 0; i < Count; i++)
            {
                if (((CSMSControlList)List[i]).SeqNO == pnSeqNO)
                {
                    objRetVal = (CSMSControlList)List[i];
                    break;
                }
            }
            return objRetVal;
        }

        //依使用者最先設定的連續號碼(請參考Add())尋找
        public CSMSControlList FindByOrder(int pnAddedOrderNo)
        {
            // Same scan on AddedOrderNo, returning the first match or null.
            CSMSControlList objRetVal = null;
            for (int i = 0; i < Count; i++)
            {
                if (((CSMSControlList)List[i]).AddedOrderNo == pnAddedOrderNo)
                {
                    objRetVal = (CSMSControlList)List[i];
                    break;
                }
            }
            return objRetVal;
        }

        /// <summary>
        /// Hides CollectionBase's GetEnumerator for code that uses this static type, so foreach
        /// over a CSMSControlLists yields CSMSControlList items without casts.
        /// </summary>
        public CSMSControlListsEnumerator GetEnumerator()
        {
            return new CSMSControlListsEnumerator(this);
        }
    }

    /// <summary>
    /// Strongly typed collection enumerator.
    /// </summary>
    public class CSMSControlListsEnumerator : System.Collections.IEnumerator
    {
        System.Collections.IEnumerator _enumerator;
        System.Collections.IEnumerable _temp;

        /// <summary>
        /// Initializes a new instance of the enumerator class.
        /// </summary>
        /// <param name="mappings">The collection to enumerate.</param>
        public CSMSControlListsEnumerator(CSMSControlLists mappings)
        {
            // Wraps the collection's own enumerator, so it walks the live list. Changing the
            // collection during enumeration makes the next MoveNext throw
            // InvalidOperationException.
            _temp = ((System.Collections.IEnumerable)(mappings));
            _enumerator = _temp.GetEnumerator();
        }

        /// <summary>
        /// Gets the current element in the collection.
        /// </summary>
        public CSMSControlList Current
        {
            get
            {
                // Throws InvalidCastException if something other than a CSMSControlList was put
                // into the list through the untyped IList.
                return ((CSMSControlList)(_enumerator.Current));
            }
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return _enumerator.Current;
            }
        }

        /// <summary>
        /// Advances the enumerator to the next element in the collection.
        /// </summary>
        /// <returns>
        /// true if the enumerator was successfully advanced to the next element; 
        /// false if the enumerator has passed the end of the collection.
        /// </returns>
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

        /// <summary>
        /// Sets the enumerator to its initial position, which is before 
        /// the first element in the collection.
        /// </summary>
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
