using System;
using System.Collections;
namespace SystemBase
{
	#region CBProjectName
	[Serializable()]
	public class CBProjectName : CBProjectNameEntity
	{
		public static readonly string ClassName = "CBProjectName";
		
		public CBProjectName()
		{
		}
		#region public function
		/// <summary>
		/// Return how many records in table
		/// </summary>
		/// <returns>the number of records</returns>
		public static int GetCount()
		{
			int nReturn = 0;
			PelbeRiaDal.CDAL oDal = null;
			try
			{
				oDal = new PelbeRiaDal.CDAL();
				oDal.CmdType = PelbeRiaDal.CmdType.StoredProcedure;
				// Arguments are passed as ready-made SQL text, so string values carry their own
				// single quotes. The language goes in as 'zh-tw' and the action word as 'COUNT'.
				// Every call to this procedure differs only in the action word and key.
				nReturn = oDal.ExecInt("BProjectNameSelDel_sp"
					,"'" + "zh-tw" + "'"
					,"'COUNT'");
				
			}
			catch(Exception err)
			{
				// Only the message of the original error is kept. Callers get a plain Exception
				// whose text starts with the class and method name, e.g.
				// "CBProjectName.GetCount:Error occurred.-->" followed by the inner message.
				throw new Exception(ClassName + ".GetCount:Error occurred.-->" + err.Message);
			}
			finally
			{
				oDal.CloseConn();
			}
			return nReturn;
		}
		/// <summary>
		/// Return if the key exists
		/// </summary>
		/// <param name="psCode">key</param>
		/// <returns>key exists or not</returns>
		public static bool Exists(string psCode)
		{
			bool bReturn = false;
			PelbeRiaDal.CDAL oDal = null;
			try
			{
				oDal = new PelbeRiaDal.CDAL();
				oDal.CmdType = PelbeRiaDal.CmdType.StoredProcedure;
				bReturn = oDal.ExecBoolean("BProjectNameSelDel_sp"
					,"'" + "zh-tw" + "'"
					,"'EXISTS'"
					,PelbeRiaDal.CUtility.Quote(psCode));
			}
			catch(Exception err)
			{
				throw new Exception(ClassName + ".Exists:Error occurred.-->" + err.Message);
			}
			finally
			{
				oDal.CloseConn();
			}
			return bReturn;
		}

		/// <summary>
		/// load class properties from source 
		/// </summary>
		/// <param name="psCode">key</param>
		/// <returns>success or not</returns>
		public bool Load(string psCode)
		{
			System.Data.IDataReader oReader=null;
			PelbeRiaDal.CDAL oDal = null;
			bool bReturn = false;
			try
			{
				oDal = new PelbeRiaDal.CDAL();
				oDal.CmdType = PelbeRiaDal.CmdType.StoredProcedure;
				oReader = oDal.ExecReader("BProjectNameSelDel_sp"
					,"'" + "zh-tw" + "'"
					,"'ONE'"
					,PelbeRiaDal.CUtility.Quote(psCode));
				// Only the first row is used. When no row comes back the method returns false and
				// leaves the current property values unchanged.
				if(oReader.Read())
				{
					DataFromSource(oReader);
					bReturn = true;
				}
				else
				{
					bReturn = false;
				}
			}
			catch(Exception err)
			{
				throw new Exception(ClassName + ".Load:Error occurred.-->" + err.Message);
			}
			finally
			{
				// The reader is closed before the connection, and only when ExecReader got far
				// enough to return one.
				if (oReader != null)
				{
					if (!oReader.IsClosed) oReader.Close();
					oReader.Dispose();
				}
				oDal.CloseConn();
			}
			return bReturn;
		}

		/// <summary>
		/// load class properties from source 
		/// </summary>
		/// <param name="pnID">key</param>
		/// <returns>success or not</returns>
		public bool Load(int pnID)
		{
			System.Data.IDataReader oReader=null;
			PelbeRiaDal.CDAL oDal = null;
			bool bReturn = false;
			try
			{
				oDal = new PelbeRiaDal.CDAL();
				oDal.CmdType = PelbeRiaDal.CmdType.StoredProcedure;
				// The numeric id is passed as is, without quotes.
				oReader = oDal.ExecReader("BProjectNameSelDel_sp"
					,"'" + "zh-tw" + "'"
					,"'ONE_BY_ID'"
					,pnID);
				if(oReader.Read())
				{
					DataFromSource(oReader);
					bReturn = true;
				}
				else
				{
					bReturn = false;
				}
			}
			catch(Exception err)
			{
				throw new Exception(ClassName + ".Load:Error occurred.-->" + err.Message);
			}
			finally
			{
				if (oReader != null)
				{
					if (!oReader.IsClosed) oReader.Close();
					oReader.Dispose();
				}
				oDal.CloseConn();
			}
			return bReturn;
		}
		/// <summary>
		/// Get Project name by project code
		/// </summary>
		/// <param name="psProjectCode">project code</param>
		/// <returns>Project name</returns>
		public static string GetProjectName(string psProjectCode)
		{
            PelbeRiaDal.CDAL oDal = null;
            string sReturn=string.Empty;
            try
            {
                oDal = new PelbeRiaDal.CDAL();
                oDal.CmdType = PelbeRiaDal.CmdType.Text;
                // This call reads the column with a text command instead of the stored procedure.
                // The code is quoted before it is appended to the statement.
                sReturn = oDal.ExecString("select Cname from BprojectName where code=" + PelbeRiaDal.CUtility.Quote(psProjectCode));
                return sReturn;
            }
            catch (Exception err)
            {
                throw new Exception(ClassName + ".GetProjectName:Error occurred.-->" + err.Message);
            }
            finally
            {
                oDal.CloseConn();
			}
		}

		/// <summary>
		/// Get  PM by project code
		/// </summary>
		/// <param name="psProjectCode">project code</param>
		/// <returns>PM</returns>
		public static string GetProjectPM(string psProjectCode)
		{
            PelbeRiaDal.CDAL oDal = null;
            string sReturn=string.Empty;
            try
            {
                oDal = new PelbeRiaDal.CDAL();
                oDal.CmdType = PelbeRiaDal.CmdType.Text;
                sReturn = oDal.ExecString("select PM from BprojectName where code=" + PelbeRiaDal.CUtility.Quote(psProjectCode));
                return sReturn;
            }
            catch (Exception err)
            {
                throw new Exception(ClassName + ".GetProjectPM:Error occurred.-->" + err.Message);
            }
            finally
            {
                oDal.CloseConn();
			}
		}
		
		/// <summary>
		/// Get all records from table
		/// </summary>
		/// <returns>Collection of Project name object</returns>
		public static CBProjectNames LoadALL()
		{
			CBProjectName oCBProjectName;
			CBProjectNames oCBProjectNames=null;
			System.Data.IDataReader oReader=null;
			PelbeRiaDal.CDAL oDal = null;
			// The connection is created before the try block, so a failure while constructing it
			// is not wrapped in the class error message.
			oDal = new PelbeRiaDal.CDAL();
			oDal.CmdType = PelbeRiaDal.CmdType.StoredProcedure;
			try
			{
				// The collection is created before the query, so a query with no rows returns an
				// empty collection, not null.
				oCBProjectNames = new CBProjectNames();
				oReader = oDal.ExecReader("BProjectNameSelDel_sp"
					,"'" + "zh-tw" + "'"
					,"'ALL'");
				
				while (oReader.Read())
				{
					oCBProjectName = new CBProjectName();
					// Each row fills a fresh object, and Add then stamps AddedOrderNo in reading
					// order, starting at 1.
					oCBProjectName.DataFromSource(oReader);
					oCBProjectNames.Add(oCBProjectName);
					oCBProjectName=null;
				}
			}
			catch(Exception err)
			{
				throw new Exception(ClassName + ".LoadDetail:" + err.Message);
			}
			finally
			{
				if (oReader != null)
				{
					if (!oReader.IsClosed) oReader.Close();
					oReader.Dispose();
				}
				oDal.CloseConn();
			}
			return oCBProjectNames;
		}
		/// <summary>
		/// Get records that meet the where condition from table
		/// </summary>
		/// <param name="psWhere">Where string</param>
		/// <returns>Collection of Project name object</returns>
		public static CBProjectNames LoadWhere(string psWhere)
		{
			CBProjectName oCBProjectName;
			CBProjectNames oCBProjectNames=null;
			System.Data.IDataReader oReader=null;
			PelbeRiaDal.CDAL oDal = null;
			oDal = new PelbeRiaDal.CDAL();
			oDal.CmdType = PelbeRiaDal.CmdType.StoredProcedure;
			try
			{
				oCBProjectNames = new CBProjectNames();
				oReader = oDal.ExecReader("BProjectNameSelDel_sp"
					,"'" + "zh-tw" + "'"
					,"'WHERE'"
					,PelbeRiaDal.CUtility.Quote(psWhere));
				
				while (oReader.Read())
				{
					oCBProjectName = new CBProjectName();
					oCBProjectName.DataFromSource(oReader);
					oCBProjectNames.Add(oCBProjectName);
					oCBProjectName=null;
				}
			}
			catch(Exception err)
			{
				throw new Exception(ClassName + ".LoadDetail:" + err.Message);
			}
			finally
			{
				if (oReader != null)
				{
					if (!oReader.IsClosed) oReader.Close();
					oReader.Dispose();
				}
				oDal.CloseConn();
			}
			return oCBProjectNames;
		}

		/// <summary>
		/// Get records that meet the criteria you specified from table
		/// </summary>
		/// <param name="psSql">SQL string</param>
		/// <returns>Collection of Project name object</returns>
		public static CBProjectNames LoadBySql(string psSql)
		{
			CBProjectName oCBProjectName;
			CBProjectNames oCBProjectNames = null;
			System.Data.IDataReader oReader=null;
			PelbeRiaDal.CDAL oDal = null;
			try
			{
				oCBProjectNames = new CBProjectNames();
				oDal = new PelbeRiaDal.CDAL();
				oDal.CmdType = PelbeRiaDal.CmdType.Text;
				// The statement runs exactly as given. Its columns must include every column
				// DataFromSource reads.
				oReader = oDal.ExecReader(psSql);
				
				while (oReader.Read())
				{
					oCBProjectName = new CBProjectName();
					oCBProjectName.DataFromSource(oReader);
					oCBProjectNames.Add(oCBProjectName);
					oCBProjectName=null;
				}
			}
			catch(Exception err)
			{
				throw new Exception(ClassName + ".LoadBySql:" + err.Message);
			}
			finally
			{
				if (oReader != null)
				{
					if (!oReader.IsClosed) oReader.Close();
					oReader.Dispose();
				}
				oDal.CloseConn();
			}
			return oCBProjectNames;
		}
		/// <summary>
		/// Get the detail by system type and send it to Collection List
		/// </summary>
		/// <param name="psSysType">System Type</param>
		/// <returns>CBProjectNames</returns>
		public static CBProjectNames LoadDetail(string psSysType)
		{
			CBProjectName oCBProjectName;
			CBProjectNames oCBProjectNames = null;
			System.Data.IDataReader oReader=null;
			PelbeRiaDal.CDAL oDal = null;
			oDal = new PelbeRiaDal.CDAL();
			oDal.CmdType = PelbeRiaDal.CmdType.StoredProcedure;
			try
			{
				oCBProjectNames = new CBProjectNames();
				oReader = oDal.ExecReader("BProjectNameSelDel_sp"
					,"'" + "zh-tw" + "'"
					,"'DETAIL'"
					,PelbeRiaDal.CUtility.Quote(psSysType));
				
				while (oReader.Read())
				{
					oCBProjectName = new CBProjectName();
					oCBProjectName.DataFromSource(oReader);
					oCBProjectNames.Add(oCBProjectName);
					oCBProjectName=null;
				}
			}
			catch(Exception err)
			{
				throw new Exception(ClassName + ".LoadDetail:" + err.Message);
			}
			finally
			{
				if (oReader != null)
				{
					if (!oReader.IsClosed) oReader.Close();
					oReader.Dispose();
				}
				oDal.CloseConn();
			}
			return oCBProjectNames;
		}
		/// <summary>
		/// Delete the detail records of the given system type from table.
		/// </summary>
		/// <param name="poDAL">Data Access Layer</param>
		/// <param name="psSysType">System Type</param>
		/// <returns>true or false</returns>
		public static bool DeleteDetail(PelbeRiaDal.CDAL poDAL, string psSysType )
		{
			bool bReturn = false;
			PelbeRiaDal.CDAL oDal;
			// A connection supplied by the caller stays open so further calls can use it, and the
			// caller closes it. Only a connection created here is closed in finally.
			if (poDAL == null)
			{
				oDal = new PelbeRiaDal.CDAL();
			}
			else
			{
				oDal = poDAL;
			}
			oDal.CmdType = PelbeRiaDal.CmdType.StoredProcedure;
			
			try
			{
				oDal.ExecNonQuery("BProjectNameSelDel_sp"
					,"'" + "zh-tw" + "'"
					,"'DELETE_DETAIL'"
					,PelbeRiaDal.CUtility.Quote(psSysType));
				
				// True only means the procedure ran without raising an error. The number of rows
				// removed is not checked.
				bReturn = true;
			}
			catch(Exception err)
			{
				throw new Exception(ClassName + ".DeleteDetail:" + err.Message);
			}
			finally
			{
				if (poDAL == null)
				{
					oDal.CloseConn();
				}
			}
			return bReturn;
		}

		/// <summary>
		/// Delete one record from table.
		/// </summary>
		/// <param name="poDAL">Data Access Layer</param>
		/// <param name="psCode">Primary key</param>
		/// <returns>success or not</returns>
		public static bool Delete(PelbeRiaDal.CDAL poDAL,string psCode)
		{
			bool bReturn = true;
			PelbeRiaDal.CDAL oDal;
			// Same ownership rule as DeleteDetail: a passed-in connection is left open.
			if (poDAL == null)
			{
				oDal = new PelbeRiaDal.CDAL();
			}
			else
			{
				oDal = poDAL;
			}
			oDal.CmdType = PelbeRiaDal.CmdType.StoredProcedure;
			
			try
			{
				oDal.ExecNonQuery("BProjectNameSelDel_sp",
					 "'" + "zh-tw" + "'",
					 "'DELETE'",
					 PelbeRiaDal.CUtility.Quote(psCode));
				
				bReturn = true;
			}
			catch(Exception err)
			{
				throw new Exception(ClassName + ".Delete:Error occurred.-->" + err.Message);
			}
			finally
			{
				if (poDAL == null)
				{
					oDal.CloseConn();
				}
			}
			return bReturn;
		}
		#endregion
	}
	#endregion
	#region Collection Class
	
	[Serializable()]
	public class CBProjectNames : CollectionBase 
	{
		private int m_NextAddedOrderNo = 1;
		public int NextAddedOrder
		{
			get{ return m_NextAddedOrderNo;}
		}
		
		/// <summary>
		/// Empty constructor.
		/// </summary>
		public CBProjectNames()
		{
		}

		/// <summary>
		/// Constructor based on an existing collection.
		/// </summary>
		/// <param name="objs"></param>
		public CBProjectNames(CBProjectNames objs)
		{
			// Items are shared with objs, not copied, and Add overwrites each one's AddedOrderNo
			// with this collection's next number.
			for (int i = 0; i < objs.Count; i++)
			{
				CBProjectName obj = (CBProjectName) objs.List[i];
				this.Add(obj);
			}
		}

		/// <summary>
		/// Create a new collection based on an existing array.
		/// </summary>
		/// <param name="arrObj">Array of CBProjectName objects.</param>
		public  CBProjectNames(CBProjectName[] arrObj)
		{
			for (int i = 0; i < arrObj.Length; i++)
			{
				CBProjectName obj = arrObj[i];
				this.Add(obj);
			}
		}

		/// <summary>
		/// Indexer.  Gets a single CBProjectName from the collection.
		/// </summary>
		public CBProjectName this[int index]
		{
			get{ return (CBProjectName) List[index]; }
		}

		/// <summary>
		/// Returns true if the item can be found in this collection.
		/// </summary>
		/// <param name="obj">The CBProjectName to look for.</param>
		/// <returns>True if found; false otherwise.</returns>
		public bool Contains(CBProjectName obj)
		{
			return List.Contains(obj);
		}

		/// <summary>
		/// Returns the index of the given item in this collection.
		/// </summary>
		/// <param name="obj">The CBProjectName to provide an index for.</param>
		/// <returns>The index (0-based) of the object.  -1 if not found.</returns>
		public int IndexOf(CBProjectName obj)
		{
			return List.IndexOf(obj);
		}

		/// <summary>
		/// Adds a CBProjectName onto the end of this List.
		/// </summary>
		/// <param name="obj">The CBProjectName to be added.</param>
		public int Add(CBProjectName obj)
		{
			// Overwrites any AddedOrderNo the object already had, including one given by another
			// collection.
			obj.AddedOrderNo = m_NextAddedOrderNo;
			m_NextAddedOrderNo += 1;
			return List.Add(obj);
		}

		/// <summary>
		/// Adds an entire collection onto the end of this List.
		/// </summary>
		/// <param name="objs">The collection of CBProjectName objects to add.</param>
		public void AddRange(CBProjectNames objs)
		{
			// Like the copy constructor, this renumbers the shared objects after this collection's
			// last number.
			for (int i = 0; i < objs.Count; i++)
			{
				CBProjectName obj = (CBProjectName) objs.List[i];
				this.Add(obj);
			}
		}

		/// <summary>
		/// Adds the objects of an existing array onto the end of this List.
		/// </summary>
		/// <param name="arrObj">An array of CBProjectName objects to add.</param>
		public void AddRange(CBProjectName[] arrObj)
		{
			for (int i = 0; i < arrObj.Length; i++)
			{
				CBProjectName obj = arrObj[i];
				Add(obj);
			}
		}

		/// <summary>
		/// Places a CBProjectName in the collection at the given index.  The other objects will
		/// get moved down one index.
		/// </summary>
		/// <param name="index">The (0-based) index to insert this item at.</param>
		/// <param name="obj">The CBProjectName to add to the list.</param>
		public void Insert(int index, CBProjectName obj)
		{
			// Position and number are independent. Inserting at index 0 after three adds puts an
			// item numbered 4 at the front.
			obj.AddedOrderNo = m_NextAddedOrderNo;
			m_NextAddedOrderNo += 1;
			List.Insert(index, obj);
		}
		/// <summary>
		/// Removes the specified object.
		/// </summary>
		/// <param name="obj">
		/// The CBProjectName to be removed.</param>
		public void Remove(CBProjectName obj)
		{
			List.Remove(obj);
		}
		/// <summary>
		/// Copies all CBProjectName objects into a new array.
		/// </summary>
		/// <param name="arrObj">A new (or existing) array which the objects will be loaded into.</param>
		/// <param name="index">The index to copy to.</param>
		public void CopyTo(CBProjectName[] arrObj, int index)
		{
			List.CopyTo(arrObj, index);
		}
		/// <summary>
		/// Find the matching CBProjectName in this collection.
		/// </summary>
		/// <param name="psCode">The key value to search for.</param>
		/// <returns>The CBProjectName if found.  Null otherwise.</returns>
		public CBProjectName Find(string psCode)
		{
			CBProjectName oReturn = null;
			
			for(int i=0; i<Count; i++)
			{
				// Plain string equality, so the match is exact and case-sensitive. The first match
				// wins.
				if(((CBProjectName) List[i]).Code == psCode)
				{
					oReturn = (CBProjectName) List[i];
					// Break out:
					i = Count;
				}
			}
			return oReturn;
		}
		/// <summary>
		/// Find the matching CBProjectName in this collection.
		/// </summary>
		/// <param name="pnAddedOrderNo">The added order number to search for.</param>
		/// <returns>The CBProjectName if found.  Null otherwise.</returns>
		public CBProjectName FindByOrder(int pnAddedOrderNo)
		{
			CBProjectName oReturn = null;
			
			for(int i=0; i<Count; i++)
			{
				// Numbers are unique within one collection because Add and Insert never reuse
				// them.
				if(((CBProjectName) List[i]).AddedOrderNo == pnAddedOrderNo)
				{
					oReturn = (CBProjectName) List[i];
					// Break out:
					i = Count;
				}
			}
			return oReturn;
		}
		/// <summary>
		/// Implement the GetEnumerator() method.
		/// </summary>
		public new CBProjectNamesEnumerator GetEnumerator()
		{
			return new CBProjectNamesEnumerator(this);
		}

	}

	/// <summary>
	/// Implement a typed enumerator for the collection.
	/// </summary>
	public class CBProjectNamesEnumerator : System.Collections.IEnumerator
	{
		private System.Collections.IEnumerator _enumerator;
		private System.Collections.IEnumerable _temp;

		public CBProjectNamesEnumerator(CBProjectNames mappings)
		{
			this._temp = ((System.Collections.IEnumerable)(mappings));
			this._enumerator = _temp.GetEnumerator();
		}
		public CBProjectName Current
		{
			get
			{
				return ((CBProjectName)(_enumerator.Current));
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
