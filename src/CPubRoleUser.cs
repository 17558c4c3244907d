/*
 * Checks whether a user belongs to fixed roles and loads, lists and deletes role-user rows through
 * the PubRoleUserSelDel_sp procedure. The fields and DataFromSource come from the
 * CPubRoleUserEntity base. Each IsXxx check calls Exists(roleId, userId) with a hard-coded role
 * ID, so each check costs one database round trip. CPubRoleUsers is a typed list that stamps every
 * added item with a rising AddedOrderNo, and CPubRoleUsersEnumerator gives foreach a typed Current
 * over that list. Delete methods that accept a CDAL leave a caller-supplied connection open.
 */
using System;
using System.Data;
using System.Collections;
using PelbeRiaDal;

namespace SystemBase{
	[Serializable]
	public class CPubRoleUser : CPubRoleUserEntity {
		public static readonly string ClassName= "CPubRoleUser";
		public CPubRoleUser() : base(){}

		public static int GetCount() 
		{
			int iCount = 0;
			CDAL dal = null;
			
			try
			{
				dal = new CDAL();				
				dal.CmdType = CmdType.StoredProcedure;
				// The 'COUNT' action returns a single integer, which is read through ExecInt.
				iCount = dal.ExecInt("PubRoleUserSelDel_sp", "'zh-tw'","'COUNT'");             	
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".GetCount:Error occurred.-->" + e.Message);
			}
			finally
			{
				dal.CloseConn();
			}
			return iCount;
		}

		public static bool IsAdmin(string psUserID)
		{
			bool bAdmin = false;
			// True only when a row pairing this user with the fixed role ID exists. A database
			// failure surfaces as the wrapped exception thrown by Exists.
			if( Exists("0d836f10-3391-47fb-b8de-e6e38a6c357d",psUserID) )
			{
				bAdmin = true;
			}
			return bAdmin;
		}

		//判斷是否為政治犯
		public static bool IsPoliticalPrison(string psUserID)
		{
			// Same pattern as IsAdmin with a different fixed role ID.
			bool bPoliticalPrison = false;
			if( Exists("b5a9867e-cc7b-48e9-bfb6-1d023ca949e2",psUserID) )
			{
				bPoliticalPrison = true;
			}
			return bPoliticalPrison;
		}

		public static bool IsAreaAdminPower(string psUserID)
		{
			bool bPower =false;
			if( Exists("b5a9867e-cc7b-48e9-bfb6-1d023ca949f4",psUserID) )
			{
				bPower = true; 
			}
			return bPower;
		}

		public static bool IsVideoAdminPower(string psUserID)
		{
			bool bPower =false;
			if( Exists("b5a9867e-cc7b-48e9-bfb6-1d023ca949f2",psUserID) )
			{
				bPower = true; 
			}
			return bPower;
		}

		public static bool IsGoogelMapAdminPower(string psUserID)
		{
			bool bPower =false;
			if( Exists("b5a9867e-cc7b-48e9-bfb6-1d023ca949f6",psUserID) )
			{
				bPower = true; 
			}
			return bPower;
		}

        //計算機室管理權限
        public static bool IsComputerPower(string psUserID)
        {
            // Each of these power checks differs only in the role ID it passes to Exists.
            bool bPower = false;
            if (Exists("5ae53f96-085b-4b80-b32f-ddcb2aa531c6", psUserID))
            {
                bPower = true;
            }
            return bPower;
        }

        //電房管理權限
        public static bool IsElectricityPower(string psUserID)
        {
            bool bPower = false;
            if (Exists("a6fdf9e4-221c-42d0-a23c-ae515e727cae", psUserID))
            {
                bPower = true;
            }
            return bPower;
        }

        //門禁管理權限
        public static bool IsDoorPower(string psUserID)
        {
            bool bPower = false;
            if (Exists("a6fdf9e4-221c-42d0-a23c-ae515e727cae", psUserID))
            {
                bPower = true;
            }
            return bPower;
        }

        //溫濕度管理權限
        public static bool IsHygrothermograpPower(string psUserID)
        {
            bool bPower = false;
            if (Exists("ce47590a-4abf-4d9f-81b0-aaaeb0ec6dae", psUserID))
            {
                bPower = true;
            }
            return bPower;
        }

        public static bool IsIrDAPower(string psUserID)
        {
            bool bPower = false;
            if (Exists("78e59d3f-4e2c-4234-908a-464cc944dd13", psUserID))
            {
                bPower = true;
            }
            return bPower;
        }

        public static bool IsUPSPower(string psUserID)
        {
            bool bPower =false;
            if( Exists("b5a9867e-cc7b-48e9-bfb6-1d023ca949ff",psUserID) )
            {
                bPower = true; 
            }
            return bPower;
        }

		public static bool IsAlarmUser(string psUserID)
		{
			bool bAlarm = false;
			// The role ID is passed first and the user ID second; Exists relies on that argument
			// order.
			if( Exists("a796de5f-2484-4638-a26f-7835d7658db4" , psUserID ) )
			{
				bAlarm = true;
			}
			return bAlarm;
		}

		//警報管理權限判斷
		public static bool IsAlarmAdmin(string psUserID)
		{
			bool bAlarmAdmin = false;
			if( Exists("b5a9867e-cc7b-48e9-bfb6-1d023ca949f5",psUserID) )
			{
				bAlarmAdmin = true;
			}
			return bAlarmAdmin;
		}

		public static bool IsIACUser(string psUserID)
		{
			bool bPower =false;
			if( Exists("b5a9867e-cc7b-48e9-bfb6-1d023ca949f1",psUserID) )
			{
				bPower = true; 
			}
			return bPower;
		}

		public static bool IsCamUser(string psUserID)
		{
			bool bPower = false;
			if( Exists("b5a9867e-cc7b-48e9-bfb6-1d023ca949f2",psUserID) )
			{
				bPower = true;
			}
			return bPower;
		}

		public static bool IsSearchUser(string psUserID)
		{
			bool bPower = false;
			if( Exists("b5a9867e-cc7b-48e9-bfb6-1d023ca949f3",psUserID) )
			{
				bPower = true;
			}
			return bPower;
		}

		public static bool IsConfigUser(string psUserID)
		{
			bool bPower = false;
			if( Exists("b5a9867e-cc7b-48e9-bfb6-1d023ca949f4",psUserID) )
			{
				bPower=true;
			}
			return bPower;
		}

		public static bool Exists(string psRoleID, string psUserID)
		{
			bool bExists = false;
			CDAL dal = null;
			
			try
			{
				dal = new CDAL();				
                dal.CmdType = CmdType.StoredProcedure;
                // The 'EXISTS_ROLEUSER' action looks up the role and user pair. The one-argument
                // overload below looks up by row GUID with 'EXISTS_GUID' instead.
                bExists = dal.ExecBoolean("PubRoleUserSelDel_sp", "'zh-tw'", "'EXISTS_ROLEUSER'", CUtility.Quote(psRoleID), CUtility.Quote(psUserID));
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".Exists:Error occurred.-->" + e.Message);
			}
			finally
			{
				dal.CloseConn();
			}
			return bExists;			
		}

		public static bool Exists(string psRowGuid)
		{
			bool bExists = false;
			CDAL dal = null;
			
			try
			{
				dal = new CDAL();				
				dal.CmdType = CmdType.StoredProcedure;
                bExists = dal.ExecBoolean("PubRoleUserSelDel_sp", "'zh-tw'", "'EXISTS_GUID'", CUtility.Quote(psRowGuid));
             
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".Exists:Error occurred.-->" + e.Message);
			}
			finally
			{
				dal.CloseConn();
			}
			return bExists;
			
		}

		public bool Load(string psRoleID, string psUserID)
		{
			IDataReader dr = null;
			CDAL dal = null;
			bool bIsLoaded = false;

			try
			{
				dal = new CDAL();				
			
				dal.CmdType = CmdType.StoredProcedure;
                // The 'ONE_ROLEUSER' action loads by role and user. As in the GUID overload, a
                // missing row returns false and leaves the fields as they were.
                dr = dal.ExecReader("PubRoleUserSelDel_sp", "'zh-tw'", "'ONE_ROLEUSER'", CUtility.Quote(psRoleID), CUtility.Quote(psUserID));
              
				if (dr.Read()) {
					DataFromSource(dr);
					bIsLoaded = true;
				}
				else {
					bIsLoaded = false;
				}								
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".Load:Error occurred.-->" + e.Message);
			}
			finally
			{
				if (dr != null)
				{
					if (!dr.IsClosed) dr.Close();
					dr.Dispose();
				}
				dal.CloseConn();
			}
			return bIsLoaded;

		}
		
		public bool Load(string psRowGuid)
		{			
			IDataReader dr = null;
			CDAL dal = null;
			bool bIsLoaded = false;

			try
			{
				dal = new CDAL();				
			
				dal.CmdType = CmdType.StoredProcedure;
                // The 'ONE_GUID' action loads a single row by its GUID.
                dr = dal.ExecReader("PubRoleUserSelDel_sp", "'zh-tw'", "'ONE_GUID'", CUtility.Quote(psRowGuid));
             
				if (dr.Read()) {
					DataFromSource(dr);
					bIsLoaded = true;
				}
				else {
					bIsLoaded = false;
				}								
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".Load:Error occurred.-->" + e.Message);
			}
			finally
			{
				if (dr != null)
				{
					if (!dr.IsClosed) dr.Close();
					dr.Dispose();
				}
				dal.CloseConn();
			}
			return bIsLoaded;
		}

		public static DataSet LoadBySql1(string psSql)
		{
			DataSet dts = null;
			CDAL dal = null;
            
			try
			{
							
				dal = new CDAL();				
			
				dal.CmdType = CmdType.Text;
				// Returns the raw SQL result as an untyped DataSet instead of objects; no rows
				// gives a DataSet with no rows.
				dts = dal.GetDataSet(psSql, null);

			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".LoadBySql:" + e.Message);
			}
			finally
			{				
				dal.CloseConn();
			}
			return dts;
		}

		public static CPubRoleUsers LoadBySql(string psSql)
		{
			CPubRoleUser obj;
            CPubRoleUsers objs = null;
            IDataReader dr = null;
            CDAL dal = null;

            
			try
			{
            
				objs = new CPubRoleUsers();	       
				dal = new CDAL();				
			
				dal.CmdType = CmdType.Text;
				// Rows must carry the columns that the inherited DataFromSource reads. Items are
				// numbered 1, 2, 3 and so on by Add in read order.
				dr = dal.ExecReader(psSql );

				while (dr.Read()) {
					obj = new CPubRoleUser();
					obj.DataFromSource(dr);
					objs.Add(obj);
					obj = null;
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
				dal.CloseConn();
			}
			return objs;
		}		

		public static CPubRoleUsers LoadDetail(string psRoleID)
		{
			CPubRoleUser obj;
            CPubRoleUsers objs = null;
            IDataReader dr = null;
            CDAL dal = null;
            
            
			// The CDAL is created before the try block, so a failure while creating it propagates
			// without the class-name prefix.
			dal = new CDAL();
			dal.CmdType = CmdType.StoredProcedure;
            
			try
			{
            
				objs = new CPubRoleUsers();
			
				dr = dal.ExecReader("PubRoleUserSelDel_sp", "'zh-tw'","'DETAIL'",CUtility.Quote(psRoleID));

				while (dr.Read()) {
					obj = new CPubRoleUser();
					obj.DataFromSource(dr);
					objs.Add(obj);
					obj = null;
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
				dal.CloseConn();
			}
			return objs;
		}

		// The Master-Detail Relationship,Delete Detail
		public static bool DeleteDetail(CDAL poDAL,string psRoleID)
		{
			// Returns true on success and throws on failure, so it never returns false. It removes
			// the role's detail rows through 'DELETE_DETAIL'.
			bool bDeleted = false;
			CDAL dal;

			bool bIsSelfDAL = (poDAL == null);
			if (bIsSelfDAL) {
				dal = new CDAL();
			}
			else {
				dal = poDAL;	//use given dal
			}
			// CmdType is set outside the try block, so with a caller's CDAL it changes that
			// object's command type before the call.
			dal.CmdType = CmdType.StoredProcedure;
			
			try
			{
                dal.ExecNonQuery("PubRoleUserSelDel_sp", "'zh-tw'", "'DELETE_DETAIL'", CUtility.Quote(psRoleID));
				bDeleted = true;		
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".DeleteDetail:" + e.Message);
			}
			finally
			{
				if (bIsSelfDAL)
				{
					dal.CloseConn();
				}
			}
			return bDeleted;
		}
		
		public static bool Delete(CDAL poDAL,string psRoleID,string psUserID)
		{
			bool bDeleted = true;
			CDAL dal;
			
			bool bIsSelfDAL = (poDAL==null);
			if (bIsSelfDAL) {
				dal = new CDAL();
			}
			else {
				dal = poDAL;	//use given dal
			}
			
			try
			{				
				dal.CmdType = CmdType.StoredProcedure;
				
                // The result is whatever boolean ExecBoolean yields for 'DELETE_ROLEUSER', not a
                // fixed true.
                bDeleted = dal.ExecBoolean("PubRoleUserSelDel_sp", "'zh-tw'", "'DELETE_ROLEUSER'", CUtility.Quote(psRoleID), CUtility.Quote(psUserID));             
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".Delete:Error occurred.-->" + e.Message);
			}
			finally
			{
				if (bIsSelfDAL)
				{
					dal.CloseConn();
				}
			}
				
			return bDeleted;

		}

		public static bool Delete(string sql)
		{
			bool bDeleted = true;

			CDAL dal = null;
			
			try
			{				
				dal = new CDAL();				
				// Runs the caller's SQL as text and returns its boolean result.
				dal.CmdType = CmdType.Text;
                
				bDeleted = dal.ExecBoolean(sql, null);
               
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".Delete:Error occurred.-->" + e.Message);
			}
			finally
			{
				// The null check covers a failure inside the CDAL constructor, where there is no
				// connection to close.
				if (dal != null) dal.CloseConn();
			}
				
			return bDeleted;

		}

		public static bool Delete_Guid(CDAL poDAL,string psRowID)
		{
			bool bDeleted = true;
			CDAL dal;
			
			bool bIsSelfDAL = (poDAL==null);
			if (bIsSelfDAL) {
				dal = new CDAL();
			}
			else {
				dal = poDAL;	//use given dal
			}
			
			try
			{				
				dal.CmdType = CmdType.StoredProcedure;
				
                // Deletes a single row by GUID through 'DELETE_GUID'. As with Delete, a caller's
                // CDAL stays open.
                bDeleted = dal.ExecBoolean("PubRoleUserSelDel_sp", "'zh-tw'", "'DELETE_GUID'", CUtility.Quote(psRowID));
               
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".Delete:Error occurred.-->" + e.Message);
			}
			finally
			{
				if (bIsSelfDAL)
				{
					dal.CloseConn();
				}
			}
				
			return bDeleted;

		}

		public static DataSet LoadRoleUsers(string psRoleID)
		{
			CDAL dal = null;
			DataSet dts = null;

			try
			{
				dal = new CDAL();				
                dal.CmdType = CmdType.StoredProcedure;
				// Returns the 'ROLE_USERS' result for the role as a DataSet rather than a
				// CPubRoleUsers list.
				dts = dal.GetDataSet("PubRoleUserSelDel_sp" ,"'zh-tw'","'ROLE_USERS'", CUtility.Quote(psRoleID));
			               
			}
			catch (Exception e)
			{
				throw new Exception(ClassName + ".LoadDetail:" + e.Message);
			}
			finally
			{		
				dal.CloseConn();				
			}
			return dts;
		}
	}



	[Serializable]
	public class CPubRoleUsers : CollectionBase
	{
		/// <summary>
		/// Starts at 1 and only ever grows, so removing items never frees numbers. Example: add A,
		/// B and C to get 1, 2 and 3; remove B and add D, and D gets 4.
		/// </summary>
		private int m_NextAddedOrderNo = 1;
		public int NextAddedOrder
		{
			get
			{
				return m_NextAddedOrderNo;
			}
		}


		public CPubRoleUsers(){}

		public CPubRoleUsers(CPubRoleUsers objs)
		{
			// Adds the same object references, not copies, so Add renumbers the shared items. Two
			// items numbered 3 and 5 in the source become 1 and 2 here, and the source collection
			// sees the new numbers.
			for(int i=0; i<objs.Count; i++){
				CPubRoleUser obj = (CPubRoleUser)objs.List[i];
				Add(obj);
			}
		}

		public CPubRoleUsers(CPubRoleUser[] arrObj)
		{
			for(int i=0; i<arrObj.Length; i++){
				CPubRoleUser obj = arrObj[i];
				Add(obj);
			}
		}
			

		public CPubRoleUser this[int index]
		{
			get { 
				return (CPubRoleUser) List[index];
			}
		}
		
		public bool Contains(CPubRoleUser obj)
		{
			return List.Contains(obj);
		}

		public int IndexOf(CPubRoleUser obj)
		{
			return List.IndexOf(obj);
		}

		public int Add(CPubRoleUser obj)
		{	
			// The counter is stamped on the item before it is stored, so AddedOrderNo reflects the
			// order of adding, not the list position.
			obj.AddedOrderNo = m_NextAddedOrderNo;
			m_NextAddedOrderNo ++;
			return List.Add(obj);
		}

		public void AddRange(CPubRoleUsers objs)
		{
			for(int i=0; i<objs.Count; i++){
				CPubRoleUser obj = (CPubRoleUser)objs.List[i];
				Add(obj);
			}
		}

		public void AddRange(CPubRoleUser[] arrObj)
		{
			for(int i=0; i<arrObj.Length; i++){
				CPubRoleUser obj = arrObj[i];
				Add(obj);
			}
		}

		public void Insert(int index, CPubRoleUser obj)
		{
			// Inserting at index 0 into a list numbered 1 and 2 gives the new item 3, even though
			// it sits first.
			obj.AddedOrderNo = m_NextAddedOrderNo;
			m_NextAddedOrderNo ++;
			List.Insert(index,obj);
		}

		public void Remove(CPubRoleUser obj)
		{
			// Removing an item leaves its AddedOrderNo and the counter unchanged.
			List.Remove(obj);
		}

		public void CopyTo(CPubRoleUser[] arrObj, int index)
		{
			List.CopyTo(arrObj, index);
		}
		
		public CPubRoleUser Find(string psRoleID, string psUserID)
		{
			CPubRoleUser obj = null;

			// A linear scan that returns the first match or null. The IDs are compared with == as
			// ordinal, case-sensitive strings.
			for(int i=0; i<this.Count; i++){
			if (((CPubRoleUser)List[i]).RoleID==psRoleID && ((CPubRoleUser)List[i]).UserID==psUserID) {
				obj = (CPubRoleUser)List[i];
				break;
			}
			}
			return obj;
		}

		public CPubRoleUser FindByOrder(int pnAddedOrderNo)
		{
			CPubRoleUser obj = null;

			// Returns the first item with this number, or null. Numbers are unique only among
			// items added to this collection instance.
			for(int i=0; i<this.Count; i++){
			if (((CPubRoleUser)List[i]).AddedOrderNo == pnAddedOrderNo) {
				obj = (CPubRoleUser)List[i];
				break;
			}
			}
			return obj;
		}


		public CPubRoleUsersEnumerator GetEnumerator()
		{
			// Replaces CollectionBase's enumerator so that foreach over this type gets a typed
			// Current.
			return new CPubRoleUsersEnumerator(this);
		}
	}

	public class CPubRoleUsersEnumerator : IEnumerator
	{
		/// <summary>
		/// Wraps the list's own enumerator, so changing the collection during iteration fails the
		/// same way the underlying ArrayList enumerator does.
		/// </summary>
		private IEnumerator _enumerator;
		private IEnumerable _temp;

		public CPubRoleUsersEnumerator(CPubRoleUsers mappings)
		{
			this._temp = (IEnumerable)(mappings);
			this._enumerator = _temp.GetEnumerator();
		}

		public CPubRoleUser Current
		{
			get
			{
			// The cast throws InvalidCastException if an item that is not a CPubRoleUser was put
			// into the list by some other route.
			return  ((CPubRoleUser)(_enumerator.Current));
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return (_enumerator.Current);
			}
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
			// Delegates to the wrapped enumerator, so iteration restarts before the first item.
			_enumerator.Reset();
		}

		void IEnumerator.Reset()
		{
			_enumerator.Reset();
		}
	}
}
