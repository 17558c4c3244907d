/*
 * Loads, counts, checks and deletes device type records through one stored procedure,
 * DeviceTypeSelDel_sp, and gathers loaded rows into a typed collection with its own enumerator.
 * Every database method creates a CDAL, sets the command type and makes one call whose quoted
 * keyword after 'zh-tw' picks the operation. It then closes the connection in a finally block.
 * Delete alone can borrow a caller's CDAL and then leaves it open. Rows become objects through
 * DataFromSource, and the collection stamps each object with a sequence number as it is added.
 * Errors are rethrown as new exceptions that carry the class and method name plus only the
 * original message.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using PelbeRiaDal;

namespace SystemBase
{
    /// <summary>
    /// CDeviceType extended class
    /// </summary>
    [Serializable]
    public class CDeviceType: CDeviceTypeEntity
    {
        /// <summary>
        /// Prefix for every wrapped error message, e.g. "CDeviceType.GetCount:Error
        /// occurred.--&gt;" followed by the inner message.
        /// </summary>
        public static readonly string ClassName = "CDeviceType";

		public CDeviceType()
		{
		}

		public static int GetCount()
		{
			int nCount = 0;
			CDAL oDAL = null;
			try 
			{
                oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				// Only the keyword differs between the calls in this class, here 'COUNT'; the
				// integer result is returned unchanged.
				nCount = oDAL.ExecInt("DeviceTypeSelDel_sp", "'zh-tw'", "'COUNT'" );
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

		public static bool Exists(int pnDeviceTypeID)
		{
			bool bRet = false;
			CDAL oDAL = null;
			try 
			{
                oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				// The id is sent as an integer, while the keyword arguments are string literals
				// written with their quotes already in place.
				bRet = oDAL.ExecBoolean("DeviceTypeSelDel_sp", "'zh-tw'", "'EXISTS'", pnDeviceTypeID );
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
		/// Fills this instance from the first row of the 'ONE' call and returns true; with no row
		/// it returns false and leaves every field as it was, so callers must check the result
		/// before trusting the object.
		/// </summary>
		public bool Load(int pnDeviceTypeID)
		{
			IDataReader idrData = null;
			CDAL oDAL = null;
			bool bRet = false;
			try 
			{
                oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				idrData = oDAL.ExecReader("DeviceTypeSelDel_sp", "'zh-tw'", "'ONE'", pnDeviceTypeID );			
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
				// The reader is closed and disposed before the connection, and only if the call
				// got far enough to create it.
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
		/// Returns the raw 'ALL2' result as a DataSet rather than as objects, so neither
		/// DataFromSource mapping nor AddedOrderNo numbering takes place.
		/// </summary>
		public static DataSet LoadDeviceTypes()
		{
			CDAL oDAL = null;
			DataSet ds;
			try
			{
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				ds = oDAL.GetDataSet("DeviceTypeSelDel_sp", "'zh-tw'", "'ALL2'");

			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".LoadDeviceTypes:" + e.Message);
			}
			finally
			{
				oDAL.CloseConn();
			}

			return ds;
		}


        /// <summary>
        /// Page index and size go straight to the procedure, which decides how the index is based;
        /// an empty page yields an empty collection, never null.
        /// </summary>
        public static CDeviceTypes LoadPage(int pnPageIndex, int pnPageSize)
		{
			CDeviceType oObj;
			CDeviceTypes oObjs = null;
			IDataReader idrData = null;
			CDAL oDAL = null;
			try
			{
				oObjs = new CDeviceTypes();
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				idrData = oDAL.ExecReader("DeviceTypeSelDel_sp", "'zh-tw'", "'PAGE'", pnPageIndex, pnPageSize);			
				while(idrData.Read())
				{ 
					oObj = new CDeviceType();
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
		/// Runs caller-built SQL text as given with CmdType.Text instead of the stored procedure,
		/// so the query must return every column DataFromSource reads.
		/// </summary>
		public static CDeviceTypes LoadBySql(string psSql)
		{
			CDeviceType oObj;
			CDeviceTypes oObjs = null;
			IDataReader idrData = null;
			CDAL oDAL = null;
			try
			{
				oObjs = new CDeviceTypes();
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.Text;
				idrData = oDAL.ExecReader(psSql);			
				while(idrData.Read())
				{ 
					oObj = new CDeviceType();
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
        /// Same loop as LoadPage with 'ALL'; numbering starts at 1 in the fresh collection, so the
        /// Nth row read gets AddedOrderNo N.
        /// </summary>
        public static CDeviceTypes LoadAll()
		{
			CDeviceType oObj;
			CDeviceTypes oObjs = null;
			IDataReader idrData = null;
			CDAL oDAL = null;
			try
			{
				oObjs = new CDeviceTypes();
				oDAL = new CDAL();
				oDAL.CmdType = CmdType.StoredProcedure;
				idrData = oDAL.ExecReader("DeviceTypeSelDel_sp", "'zh-tw'", "'ALL'");			
				while(idrData.Read())
				{ 
					oObj = new CDeviceType();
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
		/// With a non-null poDAL the work runs on that CDAL and leaves it open, so a caller can
		/// group several calls on one connection; with null a private CDAL is created and closed.
		/// It always returns true, and failures surface only as exceptions.
		/// </summary>
		public static bool Delete(CDAL poDAL, int pnDeviceTypeID)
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
				oDAL.ExecNonQuery("DeviceTypeSelDel_sp", "'zh-tw'", "'DELETE'", pnDeviceTypeID);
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
    /// An array of CDeviceType
    /// </summary>
    [Serializable]
    public class CDeviceTypes : CollectionBase 
    {
        /// <summary>
        /// Next sequence number to hand out: it starts at 1, rises on every Add or Insert and is
        /// never lowered, so after adding three items and removing the second, the next Add gets 4.
        /// </summary>
        private int m_NextAddedOrderNo = 1;
        public int NextAddedOrder
        {
            get{return m_NextAddedOrderNo;}
        }

        public CDeviceTypes()
        {
        }

        /// <summary>
        /// Copies references, not objects: re-adding each item overwrites its AddedOrderNo with
        /// this collection's numbering from 1, and the source collection sees that change too.
        /// </summary>
        public CDeviceTypes(CDeviceTypes objs)
        {
            for(int i=0;i<objs.Count; i++)
            {
                CDeviceType obj = (CDeviceType)(objs.List[i]);
                Add(obj);
            }
        }

        public CDeviceTypes(CDeviceType[] arrObj)
        {
            for(int i=0;i < arrObj.Length; i++)
            {
                CDeviceType obj = arrObj[i];
                Add(obj);
            }
        }

        public CDeviceType this[int index]
        {
            get{return (CDeviceType)List[index];}
        }

        public bool Contains(CDeviceType obj)
        {
            return List.Contains(obj);
        }

        public int IndexOf(CDeviceType obj)
        {
            return List.IndexOf(obj);
        }

        public int Add(CDeviceType obj)
        {
            obj.AddedOrderNo = m_NextAddedOrderNo;
            m_NextAddedOrderNo++;
            return List.Add(obj);
        }

        public void AddRange(CDeviceTypes objs)
        {
            for(int i=0;i<objs.Count; i++)
            {
                CDeviceType obj = (CDeviceType)(objs.List[i]);
                Add(obj);
            }
        }

        public void AddRange(CDeviceType[] arrObj)
        {
            for(int i=0;i < arrObj.Length; i++)
            {
                CDeviceType obj = arrObj[i];
                Add(obj);
            }
        }

        /// <summary>
        /// Numbers by time of insertion, not position: inserting at index 0 into a collection
        /// holding items 1 and 2 gives the new first item number 3.
        /// </summary>
        public void Insert(int index, CDeviceType obj)
        {
            obj.AddedOrderNo = m_NextAddedOrderNo;
            m_NextAddedOrderNo++;
            List.Insert(index, obj);
        }

        public void Remove(CDeviceType obj)
        {
            List.Remove(obj);
        }

        public void CopyTo(CDeviceType[] arrObj, int index)
        {
            List.CopyTo(arrObj, index);
        }

        /// <summary>
        /// Linear scan that returns the first item with a matching DeviceTypeID, or null when none
        /// matches, including on an empty collection.
        /// </summary>
        public CDeviceType Find(int pnDeviceTypeID)
		{
			CDeviceType oRet = null;
			for(int i=0;i<Count;i++)
			{
				if(((CDeviceType)List[i]).DeviceTypeID == pnDeviceTypeID)
				{
					oRet = (CDeviceType)List[i];
					break;
				}
			}
			return oRet;
		}


        public CDeviceType FindByOrder(int pnAddedOrderNo)
        {
            CDeviceType oRet = null;
            for(int i=0;i<Count;i++)
            {
                if(((CDeviceType)List[i]).AddedOrderNo == pnAddedOrderNo)
                {
                    oRet = (CDeviceType)List[i];
                    break;
                }
            }
            return oRet;
        }

        /// <summary>
        /// Hides CollectionBase.GetEnumerator with a typed enumerator, so foreach over this type
        /// yields CDeviceType without casts.
        /// </summary>
        public new CDeviceTypesEnumerator GetEnumerator()
        {
            return new CDeviceTypesEnumerator(this);
        }
    }

    public class CDeviceTypesEnumerator : IEnumerator
    {
        private IEnumerator _enumerator;
        private IEnumerable _temp;

        public CDeviceTypesEnumerator(CDeviceTypes mappings)
        {
            // The IEnumerable cast reaches CollectionBase's own enumerator instead of the hiding
            // GetEnumerator above, which would otherwise call back into this constructor without
            // end.
            this._temp = ((IEnumerable)(mappings));
            this._enumerator = _temp.GetEnumerator();
        }

        public CDeviceType Current
        {
            get{ return ((CDeviceType)(_enumerator.Current)); }
        }

        /// <summary>
        /// The explicit interface members forward to the same inner enumerator as the public ones,
        /// so both paths share one position.
        /// </summary>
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
