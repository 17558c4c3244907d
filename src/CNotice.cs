/*
 * Mirrors the device type code for notice records keyed by a string RowGuid. Static methods count,
 * check, page, list and delete through NoticeSelDel_sp, Load fills an instance, and a typed
 * collection numbers items as they are added. Each method opens its own CDAL and closes it in
 * finally, except Delete with a caller-supplied CDAL, which stays open for the caller. The guid
 * passes through CUtility.Quote before each procedure call, while 'zh-tw' and the keyword are
 * written as quoted literals. Failures come back as new exceptions naming the class and method
 * with the original message.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using PelbeRiaDal;

namespace SystemBase
{
    /// <summary>
    /// CNoticeEntity extended class
    /// </summary>
    [Serializable]
    public class CNotice: CNoticeEntity
    {
        public static readonly string ClassName = "CNotice";

		public CNotice()
		{
		}

		/// <summary>
		/// Loads during construction and ignores Load's result; the base constructor has already
		/// set defaults, so an unknown guid yields an object still marked new, and a later Save
		/// would insert it.
		/// </summary>
		public CNotice(string psRowGuid)
		{
			Load(psRowGuid);
		}

		public static int GetCount()
		{
			int nCount = 0;
			CDAL oDAL = null;
			try 
			{
                oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				// The 'COUNT' keyword selects the count operation; its integer comes back
				// unchanged.
				nCount = oDAL.ExecInt("NoticeSelDel_sp", "'zh-tw'", "'COUNT'" );
			}
			catch(System.Exception e)
			{
				throw new System.Exception(ClassName + ".GetCount:Error occurred.-->" + e.Message);
			}
			finally
			{
                oDAL.CloseConn();
			}
			return nCount;
		}


		public static bool Exists(string psRowGuid)
		{
			bool bRet = false;
			CDAL oDAL = null;
			try 
			{
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				bRet = oDAL.ExecBoolean("NoticeSelDel_sp", "'zh-tw'", "'EXISTS'", CUtility.Quote( psRowGuid) );
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".Exists:Error occurred.-->" + ex.Message);
			}
			finally
			{
                oDAL.CloseConn();
			}
			return bRet;
		}

		/// <summary>
		/// Reads only the first row. On a hit, DataFromSource marks the object as existing so Save
		/// will edit or delete it; on a miss it returns false without touching any field.
		/// </summary>
		public bool Load(string psRowGuid)
		{
			IDataReader idrData = null;
			CDAL oDAL = null;
			bool bRet = false;
			try 
			{
                oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				idrData = oDAL.ExecReader("NoticeSelDel_sp", "'zh-tw'", "'ONE'", CUtility.Quote( psRowGuid) );			
				if(idrData.Read())
				{ 
					DataFromSource(idrData);
					bRet = true;
				}
				else 
				{ 
					bRet = false;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".Load:Error occurred.-->" + ex.Message);
			}	
			finally
			{
				// The reader is disposed before the connection is closed.
				if(idrData != null)
				{
					if(!idrData.IsClosed)
						idrData.Close();
					idrData.Dispose();
				}
				oDAL.CloseConn();
			}
			return bRet;
		}

        /// <summary>
        /// Page index and size go straight to the procedure; an empty page gives an empty, non-null
        /// collection.
        /// </summary>
        public static CNotices LoadPage(int pnPageIndex, int pnPageSize)
		{
			CNotice oObj;
			CNotices oObjs = null;
			IDataReader idrData = null;
			CDAL oDAL = null;
			try
			{
				oObjs = new CNotices();
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				idrData = oDAL.ExecReader("NoticeSelDel_sp", "'zh-tw'", "'PAGE'", pnPageIndex, pnPageSize);			
				while(idrData.Read())
				{ 
					oObj = new CNotice();
					oObj.DataFromSource(idrData);
					oObjs.Add(oObj);
					oObj = null;
				}
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".LoadPage:" + e.Message);
			}
			finally
			{
				if(idrData != null)
				{
					if(!idrData.IsClosed)
						idrData.Close();
					idrData.Dispose();
				}
				oDAL.CloseConn();
			}
			return oObjs;
		}

		/// <summary>
		/// Executes the given SQL text directly; its result must supply every column DataFromSource
		/// reads, RowGuid through CreaDate.
		/// </summary>
		public static CNotices LoadBySql(string psSql)
		{
			CNotice oObj;
			CNotices oObjs = null;
			IDataReader idrData = null;
			CDAL oDAL = null;
			try
			{
				oObjs = new CNotices();
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.Text;
				idrData = oDAL.ExecReader(psSql);			
				while(idrData.Read())
				{ 
					oObj = new CNotice();
					oObj.DataFromSource(idrData);
					oObjs.Add(oObj);
					oObj = null;
				}
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".LoadBySql:" + e.Message);
			}
			finally
			{
				if(idrData != null)
				{
					if(!idrData.IsClosed)
						idrData.Close();
					idrData.Dispose();
				}
				oDAL.CloseConn();
			}
			return oObjs;
		}

        /// <summary>
        /// Loads every notice with 'ALL'; numbering in the new collection runs 1, 2, 3 in read
        /// order.
        /// </summary>
        public static CNotices LoadAll()
		{
			CNotice oObj;
			CNotices oObjs = null;
			IDataReader idrData = null;
			CDAL oDAL = null;
			try
			{
				oObjs = new CNotices();
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				idrData = oDAL.ExecReader("NoticeSelDel_sp", "'zh-tw'", "'ALL'");			
				while(idrData.Read())
				{ 
					oObj = new CNotice();
					oObj.DataFromSource(idrData);
					oObjs.Add(oObj);
					oObj = null;
				}
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".LoadAll:" + e.Message);
			}
			finally
			{
				if(idrData != null)
				{
					if(!idrData.IsClosed)
						idrData.Close();
					idrData.Dispose();
				}
				oDAL.CloseConn();
			}
			return oObjs;
		}

		/// <summary>
		/// Deletes at once by guid with the same procedure call that Save makes for a loaded object
		/// marked IsDeleted. The connection is closed only when this method created it, and the
		/// result is always true.
		/// </summary>
		public static bool Delete(CDAL poDAL, string psRowGuid)
		{
			bool bRet = true;
			CDAL oDAL;
			if(poDAL == null)
			{
                oDAL = new CDAL();
			}
			else
			{
				oDAL = poDAL;
			}
			
			try 
			{
				oDAL.CmdType = CmdType.StoredProcedure;
				oDAL.ExecNonQuery("NoticeSelDel_sp", "'zh-tw'", "'DELETE'", CUtility.Quote(psRowGuid));
			}
			catch (System.Exception e)
			{
				throw new System.Exception(ClassName + ".Delete:Error occurred.-->" + e.Message);
			}
			finally
			{
				if(poDAL == null)
				{
					oDAL.CloseConn();
				}
			}
			return bRet;
		}
    }

    /// <summary>
    /// An array of CNotice
    /// </summary>
    [Serializable]
    public class CNotices : CollectionBase 
    {
        /// <summary>
        /// Sequence counter for AddedOrderNo, starting at 1 and never reused after Remove.
        /// </summary>
        private int m_NextAddedOrderNo = 1;
        public int NextAddedOrder
        {
            get{return m_NextAddedOrderNo;}
        }

        public CNotices()
        {
        }

        /// <summary>
        /// Shares the source's objects and renumbers them from 1, so their AddedOrderNo changes for
        /// the source collection as well.
        /// </summary>
        public CNotices(CNotices objs)
        {
            for(int i=0;i<objs.Count; i++)
            {
                CNotice obj = (CNotice)(objs.List[i]);
                Add(obj);
            }
        }

        public CNotices(CNotice[] arrObj)
        {
            for(int i=0;i < arrObj.Length; i++)
            {
                CNotice obj = arrObj[i];
                Add(obj);
            }
        }

        public CNotice this[int index]
        {
            get{return (CNotice)List[index];}
        }

        public bool Contains(CNotice obj)
        {
            return List.Contains(obj);
        }

        public int IndexOf(CNotice obj)
        {
            return List.IndexOf(obj);
        }

        public int Add(CNotice obj)
        {
            obj.AddedOrderNo = m_NextAddedOrderNo;
            m_NextAddedOrderNo++;
            return List.Add(obj);
        }

        public void AddRange(CNotices objs)
        {
            for(int i=0;i<objs.Count; i++)
            {
                CNotice obj = (CNotice)(objs.List[i]);
                Add(obj);
            }
        }

        public void AddRange(CNotice[] arrObj)
        {
            for(int i=0;i < arrObj.Length; i++)
            {
                CNotice obj = arrObj[i];
                Add(obj);
            }
        }

        /// <summary>
        /// Stamps by insertion time, so order numbers need not match positions.
        /// </summary>
        public void Insert(int index, CNotice obj)
        {
            obj.AddedOrderNo = m_NextAddedOrderNo;
            m_NextAddedOrderNo++;
            List.Insert(index, obj);
        }

        public void Remove(CNotice obj)
        {
            List.Remove(obj);
        }

        public void CopyTo(CNotice[] arrObj, int index)
        {
            List.CopyTo(arrObj, index);
        }

        /// <summary>
        /// Compares guids with ordinal, case-sensitive string equality, so 'ABC' and 'abc' do not
        /// match; returns the first hit or null.
        /// </summary>
        public CNotice Find(string psRowGuid)
		{
			CNotice oRet = null;
			for(int i=0;i<Count;i++)
			{
				if(((CNotice)List[i]).RowGuid == psRowGuid)
				{
					oRet = (CNotice)List[i];
					break;
				}
			}
			return oRet;
		}


        /// <summary>
        /// Finds by the stamp from Add or Insert, which stays with an item when others are removed,
        /// unlike its index; null when no item carries it.
        /// </summary>
        public CNotice FindByOrder(int pnAddedOrderNo)
        {
            CNotice oRet = null;
            for(int i=0;i<Count;i++)
            {
                if(((CNotice)List[i]).AddedOrderNo == pnAddedOrderNo)
                {
                    oRet = (CNotice)List[i];
                    break;
                }
            }
            return oRet;
        }

        public new CNoticesEnumerator GetEnumerator()
        {
            return new CNoticesEnumerator(this);
        }
    }

    public class CNoticesEnumerator : IEnumerator
    {
        private IEnumerator _enumerator;
        private IEnumerable _temp;

        public CNoticesEnumerator(CNotices mappings)
        {
            // The IEnumerable cast selects CollectionBase's enumerator rather than the hiding
            // GetEnumerator, which would recurse.
            this._temp = ((IEnumerable)(mappings));
            this._enumerator = _temp.GetEnumerator();
        }

        public CNotice Current
        {
            get{ return ((CNotice)(_enumerator.Current)); }
        }

        object IEnumerator.Current
        {
            get{ return _enumerator.Current; }
        }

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
            _enumerator.Reset();
        }

        void IEnumerator.Reset()
        {
            _enumerator.Reset(); 
        }
    }

}
