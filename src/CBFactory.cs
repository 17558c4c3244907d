/*
 * Stores factory records keyed by area code plus factory code, and moves them between memory and
 * the database through stored procedures. CBFactoryEntity holds the fields and two flags,
 * IsNewAdded and IsDeleted, which decide what Save sends. CBFactory adds loaders that call the
 * stored procedure with an action keyword such as 'ONE', 'ALL' or 'DETAIL' and fill entities from
 * each reader row through DataFromSource. CBFactorys collects CBFactory objects and stamps each
 * with a rising AddedOrderNo as it is added. Any method that accepts a CDAL leaves that connection
 * open for its caller to manage, and closes only a connection it created itself.
 */
using System;
using System.Collections;
using System.Data;
using PelbeRiaDal;

namespace SystemBase
{
	#region Entity Class
	/// <summary>
	/// CBFactoryEntity 的摘要描述。
	/// </summary>
	[Serializable]
	public class CBFactoryEntity
	{
		/// <summary>
		/// Used as the prefix of exception messages; because Save is declared here, a failed Save
		/// on a CBFactory object still reports "CBFactoryEntity.Save", not the derived class's
		/// name.
		/// </summary>
		public static readonly string ClassName="CBFactoryEntity";

		private string m_AreaCode;
		private string m_FactoryCode;
		private string m_FactoryCName;
		private string m_FactoryEName;
		private string m_Note;
		private string m_LastEditBy;
		private DateTime m_LastEditDt;
		private int m_RowID;
		/// <summary>
		/// Together with m_IsDeleted this picks Save's action: new and deleted sends nothing, new
		/// only sends NEW, deleted only sends DELETE, and neither sends EDIT.
		/// </summary>
		private bool m_IsNewAdded;
		private bool m_IsDeleted;
		/// <summary>
		/// Set by CBFactorys.Add and Insert; Save never sends it to the database.
		/// </summary>
		private int m_AddedOrderNo;
		private string m_CallerLanguage;

		public string AreaCode
		{
			get{return m_AreaCode;}
			set{m_AreaCode=value;}
		}
		public string FactoryCode
		{
			get{return m_FactoryCode;}
			set{m_FactoryCode=value;}
		}
		public string FactoryCName
		{
			get{return m_FactoryCName;}
			set{m_FactoryCName=value;}
		}
		public string FactoryEName
		{
			get{return m_FactoryEName;}
			set{m_FactoryEName=value;}
		}
		public string Note
		{
			get{return m_Note;}
			set{m_Note=value;}
		}
		
		public string LastEditBy
		{
			get{return m_LastEditBy;}
			set{m_LastEditBy=value;}
		}
		public DateTime LastEditDt
		{
			get{return m_LastEditDt;}
			set{m_LastEditDt=value;}
		}
		public int RowID
		{
			get{return m_RowID;}
			set{m_RowID=value;}
		}

		/// <summary>
		/// Default:true
		/// </summary>
		public bool IsNewAdded
		{
			get{return m_IsNewAdded;}
			set{m_IsNewAdded=value;}
		}

		/// <summary>
		/// Default:false
		/// </summary>
		public bool IsDeleted
		{
			get{return m_IsDeleted;}
			set{m_IsDeleted=value;}
		}

		public int AddedOrderNo
		{
			get{return m_AddedOrderNo;}
			set{m_AddedOrderNo=value;}
		}
		public string CallerLanguage
		{
			get{return m_CallerLanguage;}
			set{m_CallerLanguage=value;}
		}

		public CBFactoryEntity()
		{
			// Applies the defaults, so a freshly constructed entity is saved as an insert.
			SetDefaultValue();

		}

		/// <summary>
		/// Always builds a CBFactoryEntity, even when called on a CBFactory, so the copy cannot be
		/// passed to CBFactorys.Add, which takes CBFactory.
		/// </summary>
		public CBFactoryEntity Copy()
		{
			CBFactoryEntity moTmpObj=new CBFactoryEntity();
			moTmpObj.AreaCode=this.m_AreaCode;
			moTmpObj.FactoryCode=this.m_FactoryCode;
			moTmpObj.FactoryCName=this.m_FactoryCName;
			moTmpObj.FactoryEName=this.m_FactoryEName;
			moTmpObj.Note=this.m_Note;
			moTmpObj.LastEditBy=this.m_LastEditBy;
			moTmpObj.LastEditDt=this.m_LastEditDt;
			moTmpObj.RowID=this.m_RowID;
			moTmpObj.IsNewAdded=this.m_IsNewAdded;
			moTmpObj.IsDeleted=this.m_IsDeleted;
			moTmpObj.AddedOrderNo=this.m_AddedOrderNo;
			moTmpObj.CallerLanguage=this.m_CallerLanguage;
			return moTmpObj;
		}




		/// <param name="poDAL">If is not null,won't Open/Close database connection.</param>
		public bool Save(CDAL poDAL)
		{
			// Example: an entity filled by DataFromSource and then given IsDeleted=true gets
			// "DELETE"; the same entity left unflagged gets "EDIT".
			string sCmdType="";			
			if(this.IsNewAdded)
			{
				// The row was never stored, so there is nothing to remove and the database is not
				// touched.
				if(this.IsDeleted)
					return true;
				else
					sCmdType="NEW";
			}
			else
			{
				if(this.IsDeleted)
					sCmdType="DELETE";
				else
					sCmdType="EDIT";
			}

			#region Validation
			//Edit/Delete Validation
			if(sCmdType!="NEW")
			{
				// Applies only to EDIT and DELETE; if AreaCode was set to null through the
				// property, this line throws a NullReferenceException rather than the message
				// below.
				if(m_AreaCode.Length==0)
				{
					throw new Exception(ClassName+".Save:AreaCode can not be empty.");
				}
			}
			#endregion

			#region Setting For CDAL
			// When a CDAL is passed in, the caller owns its connection and any transaction, and
			// Save neither closes nor commits it.
			CDAL moDal;
			if(poDAL==null)
			{
				moDal=new CDAL();
			}
			else
			{
				moDal=poDAL;
			}
			#endregion			
			try
			{
				#region Run SP
				//Delete Data
				if(sCmdType=="DELETE")
				{
					moDal.CmdType=CmdType.StoredProcedure;
					// The key values go through CUtility.Quote, and the language and action
					// arguments are passed as already-quoted literals.
					moDal.ExecNonQuery("BFactorySelDel_sp"
						,"'zh-tw'"
						,"'DELETE'"
						,CUtility.Quote(m_AreaCode)
						,CUtility.Quote(m_FactoryCode)
						);

				}
				else
				{
					//New/Update Data
					moDal.CmdType=CmdType.StoredProcedure;
					// sCmdType is passed as NEW or EDIT without surrounding quotes; FactoryCName
					// and Note get an N prefix, which marks a Unicode string literal in SQL
					// Server, while FactoryEName does not.
					moDal.ExecNonQuery("BFactoryNewEdt_sp"
						,"'zh-tw'"
						,sCmdType
						,CUtility.ToSQL(m_AreaCode,"STRING")
						,CUtility.ToSQL(m_FactoryCode,"STRING")
						,"N"+CUtility.ToSQL(m_FactoryCName,"STRING")
						,CUtility.ToSQL(m_FactoryEName,"STRING")
						,"N"+CUtility.ToSQL(m_Note,"STRING")
						,CUtility.ToSQL(m_LastEditBy,"STRING")
						,CUtility.ToSQL(m_LastEditDt,"DATE")
						,m_RowID
						);
				}

				#endregion
				#region Close Database
				// Runs only on success; the catch block below closes the connection on failure.
				if(poDAL==null)
				{
					moDal.CloseConn();
				}
				#endregion
				return true;
			}
			catch(Exception exp)
			{
				#region Close Database
				if(poDAL==null)
				{
					moDal.CloseConn();
				}
				#endregion
				// Only the message text of the original error is carried into the new exception.
				throw new Exception(ClassName+".Save:"+exp.Message);
			}
		}

		#region Set DefaultValue and from source

		/// <summary>
		/// LastEditDt and RowID are not set here, so they keep DateTime.MinValue and 0.
		/// </summary>
		private void SetDefaultValue()
		{
			//By Default this entity is new added , when Save , the system will insert it to database
			this.m_IsNewAdded=true;
			this.m_IsDeleted=false;
			this.m_AreaCode="";
			this.m_FactoryCode="";
			this.m_FactoryCName="";
			this.m_FactoryEName="";
			this.m_Note="";
			this.m_LastEditBy="";
		}

		/// <summary>
		/// Marks the entity as already stored, so a later Save sends EDIT, or DELETE if IsDeleted
		/// is then set. Database nulls become empty strings and text is trimmed; for example "  A01
		/// " becomes "A01". Every column read here must be present in the row, or the reader's
		/// indexer throws.
		/// </summary>
		public void DataFromSource(IDataReader pdr)
		{

			this.m_IsNewAdded=false;
			this.m_IsDeleted=false;
			this.m_AreaCode=(pdr["AreaCode"]==DBNull.Value?string.Empty:pdr["AreaCode"].ToString().Trim());
			this.m_FactoryCode=(pdr["FactoryCode"]==DBNull.Value?string.Empty:pdr["FactoryCode"].ToString().Trim());
			this.m_FactoryCName=(pdr["FactoryCName"]==DBNull.Value?string.Empty:pdr["FactoryCName"].ToString().Trim());
			this.m_FactoryEName=(pdr["FactoryEName"]==DBNull.Value?string.Empty:pdr["FactoryEName"].ToString().Trim());
			this.m_Note=(pdr["Note"]==DBNull.Value?string.Empty:pdr["Note"].ToString().Trim());
			this.m_LastEditBy=(pdr["LastEditBy"]==DBNull.Value?string.Empty:pdr["LastEditBy"].ToString().Trim());
			// Convert.ToDateTime of null returns DateTime.MinValue, so a null date reads back as
			// that value.
			this.m_LastEditDt=Convert.ToDateTime(pdr["LastEditDt"]==DBNull.Value?null:pdr["LastEditDt"]);
			this.m_RowID=Convert.ToInt32(pdr["RowID"]==DBNull.Value?0:pdr["RowID"]);			
		}
		#endregion
	}
	#endregion

	#region EntityList Class
	/// <summary>
	/// Adds the loading and deletion calls to the entity; the collection and the loaders work only
	/// with this derived type.
	/// </summary>
	[Serializable]
	public class CBFactory:CBFactoryEntity
	{
		public static readonly string ClassName="CBFactory";

		public CBFactory()
		{
		}
		/// <summary>
		/// Get total rows
		/// </summary>
		public static int GetCount()
		{
			int mnCount=0;

			CDAL moDal=null;
			try
			{
				moDal=new CDAL();
				moDal.CmdType=CmdType.StoredProcedure;
				// The 'COUNT' action returns a single integer, read through ExecInt.
				mnCount=moDal.ExecInt("BFactorySelDel_sp"
					,"'zh-tw'"
					,"'COUNT'"
					);
			}
			catch(Exception exp)
			{
				throw new Exception(ClassName+".GetCount:Error occurred.-->"+exp.Message);
			}
			finally
			{
				moDal.CloseConn();
			}
			return mnCount;
		}

		public static bool Exists(string psAreaCode,string psFactoryCode)
		{
			bool blnRet=false;

			CDAL moDal=null;
			try
			{
				moDal=new CDAL();
				moDal.CmdType=CmdType.StoredProcedure;
				// The 'EXISTS' action returns the boolean that ExecBoolean reads; it is a separate
				// database call, and this instance is not loaded.
				blnRet=moDal.ExecBoolean("BFactorySelDel_sp"
					,"'zh-tw'"
					,"'EXISTS'"
					,CUtility.Quote(psAreaCode)
					,CUtility.Quote(psFactoryCode)
					);
			}
			catch(Exception exp)
			{
				throw new Exception(ClassName+".Exists:Error occurred.-->"+exp.Message);
			}
			finally
			{
				moDal.CloseConn();
			}
			return blnRet;
		}

		/// <summary>
		/// Fills this instance from the first matching row only and returns true. If nothing
		/// matches, it returns false and leaves the fields and flags unchanged.
		/// </summary>
		public bool Load(string psAreaCode,string psFactoryCode)
		{
			IDataReader moDr=null;

			CDAL moDal=null;
			bool blnRet=false;
			try
			{
				moDal=new CDAL();
				moDal.CmdType=CmdType.StoredProcedure;
				moDr=moDal.ExecReader("BFactorySelDel_sp"
					,"'zh-tw'"
					,"'ONE'"
					,CUtility.Quote(psAreaCode)
					,CUtility.Quote(psFactoryCode)
					
					);
				if(moDr.Read())
				{
					DataFromSource(moDr);
					blnRet=true;
				}
				else
				{
					blnRet=false;
				}
			}
			catch(Exception exp)
			{
				throw new Exception(ClassName+".Load:Error occurred.-->"+exp.Message);
			}
			finally
			{
				// The reader is closed and disposed before the connection is closed.
				if(moDr!=null)
				{
					if(!moDr.IsClosed)moDr.Close();
					moDr.Dispose();
				}
				moDal.CloseConn();
			}
			return blnRet;
		}

		/// <summary>
		/// Looks the row up by RowID through 'ONE_BY_ID'. The integer is passed as it is, without
		/// quoting, and the rest works the same as the key-based Load.
		/// </summary>
		public bool Load(int pnID)
		{
			IDataReader moDr=null;

			CDAL moDal=null;
			bool blnRet=false;
			try
			{
				moDal=new CDAL();
				moDal.CmdType=CmdType.StoredProcedure;
				moDr=moDal.ExecReader("BFactorySelDel_sp"
					,"'zh-tw'"
					,"'ONE_BY_ID'"
					,pnID
					);
				if(moDr.Read())
				{
					DataFromSource(moDr);
					blnRet=true;
				}
				else
				{
					blnRet=false;
				}
			}
			catch(Exception exp)
			{
				throw new Exception(ClassName+".Load:Error occurred.-->"+exp.Message);
			}
			finally
			{
				if(moDr!=null)
				{
					if(!moDr.IsClosed)moDr.Close();
					moDr.Dispose();
				}
				moDal.CloseConn();
			}
			return blnRet;
		}


		/// <summary>
		/// Runs psSql as plain text. Each result row must carry every column that DataFromSource
		/// reads. If there are no rows, it returns an empty collection rather than null, and the
		/// rows receive AddedOrderNo 1, 2, 3 in reader order.
		/// </summary>
		public static CBFactorys LoadBySql(string psSql)
		{
			//Create new collection
			CBFactorys moCol=null;

			//Declare the db command and reader
			IDataReader moDr=null;
			CDAL moDal=null;
			try
			{
				//Create new collection
				moCol=new CBFactorys();
				moDal=new CDAL();
				moDal.CmdType=CmdType.Text;
				moDr=moDal.ExecReader(psSql);
				while(moDr.Read())
				{
					CBFactory moTmpEnt=new CBFactory();
					moTmpEnt.DataFromSource(moDr);
					moCol.Add(moTmpEnt);
					moTmpEnt=null;
				}
			}
			catch(Exception exp)
			{
				throw new Exception(ClassName+".LoadBySql:"+exp.Message);
			}
			finally
			{
				if(moDr!=null)
				{
					if(!moDr.IsClosed)moDr.Close();
					moDr.Dispose();
				}
				moDal.CloseConn();
			}
			return moCol;
		}

		public static CBFactorys LoadAll()
		{	
			//Create new collection
			CBFactorys moCol=null;

			//Declare the db command and reader
			IDataReader moDr=null;
			CDAL moDal=null;
			
			// The CDAL is created before the try, so a failure here reaches the caller without the
			// class-name prefix.
			moDal=new CDAL();
			moDal.CmdType=CmdType.StoredProcedure;
			try
			{
				//Create new collection
				moCol=new CBFactorys();
				moDr=moDal.ExecReader("BFactorySelDel_sp"
					,"'zh-tw'"
					,"'ALL'"
					);

				while(moDr.Read())
				{
					CBFactory moTmpEnt=new CBFactory();
					moTmpEnt.DataFromSource(moDr);
					moCol.Add(moTmpEnt);
					moTmpEnt=null;
				}
			}
			catch(Exception exp)
			{
				// Errors from this method carry the prefix "CBFactory.LoadDetail", the same as
				// LoadDetail's.
				throw new Exception(ClassName+".LoadDetail:"+exp.Message);
			}
			finally
			{
				if(moDr!=null)
				{
					if(!moDr.IsClosed)moDr.Close();
					moDr.Dispose();
				}
				moDal.CloseConn();
			}
			return moCol;
		}



		/// <summary>
		/// List detail by AreaCode
		/// </summary>
		public static CBFactorys LoadDetail(string psAreaCode)
		{
			//Create new collection
			CBFactorys moCol=null;

			//Declare the db command and reader
			IDataReader moDr=null;
			CDAL moDal=null;
			
			moDal=new CDAL();
			moDal.CmdType=CmdType.StoredProcedure;
			try
			{
				//Create new collection
				moCol=new CBFactorys();
				// 'DETAIL' returns every factory under the given area code; an area with no
				// factories gives an empty collection.
				moDr=moDal.ExecReader("BFactorySelDel_sp"
					,"'zh-tw'"
					,"'DETAIL'"
					,CUtility.Quote(psAreaCode)
					);

				while(moDr.Read())
				{
					CBFactory moTmpEnt=new CBFactory();
					moTmpEnt.DataFromSource(moDr);
					moCol.Add(moTmpEnt);
					moTmpEnt=null;
				}
			}
			catch(Exception exp)
			{
				throw new Exception(ClassName+".LoadDetail:"+exp.Message);
			}
			finally
			{
				if(moDr!=null)
				{
					if(!moDr.IsClosed)moDr.Close();
					moDr.Dispose();
				}
				moDal.CloseConn();
			}
			return moCol;
		}	


		/// <summary>
		/// Removes all factories of one area through 'DELETE_DETAIL'. Unlike Delete, it never
		/// starts a transaction of its own, and it returns true whenever no exception occurs.
		/// </summary>
		public static bool DeleteDetail(CDAL poDAL,string psAreaCode)
		{
			bool blnRet=false;
			CDAL moDAL;
			if(poDAL==null)
			{
				moDAL=new CDAL();
			}
			else
			{
				moDAL=poDAL;
			}
			moDAL.CmdType=CmdType.StoredProcedure;
			try
			{
				moDAL.ExecNonQuery("BFactorySelDel_sp"
					,"'zh-tw'"
					,"'DELETE_DETAIL'"
					,CUtility.Quote(psAreaCode)
					);
				blnRet=true;
			}
			catch(Exception exp)
			{
				throw new Exception(ClassName+".DeleteDetail:"+exp.Message);
			}
			finally
			{
				#region Close Database
				if(poDAL==null)
				{
					moDAL.CloseConn();
				}
				#endregion
			}

			return blnRet;			
		}

		/// <summary>
		/// Starts and owns a transaction only when it created the CDAL itself. In that case it
		/// commits on success and rolls back on failure; with a caller's CDAL, committing is left
		/// to the caller.
		/// </summary>
		public static bool Delete(CDAL poDAL,string psAreaCode,string psFactoryCode)
		{
			bool blnRet=true;
			CDAL moDAL;
			if(poDAL==null)
			{
				moDAL=new CDAL();
				moDAL.BeginTrans();
			}
			else
			{
				moDAL=poDAL;
			}
			try
			{
				moDAL.CmdType=CmdType.StoredProcedure;
				// The result is the procedure's boolean, so false can mean no row was removed even
				// though no exception occurred.
				blnRet=moDAL.ExecBoolean("BFactorySelDel_sp"
					,"'zh-tw'"
					,"'DELETE'"
					,CUtility.Quote(psAreaCode)
					,CUtility.Quote(psFactoryCode)
					);

				#region Commit
				if(poDAL==null)
				{
					moDAL.CommitTrans();
				}
				#endregion
			}
			catch(Exception exp)
			{
				#region rollback
				if(poDAL==null)
				{
					moDAL.RollbackTrans();
				}
				#endregion
				throw new Exception(ClassName+".Delete:Error occurred.-->"+exp.Message);
			}
			finally
			{
				#region Close Database
				if(poDAL==null)
				{
					moDAL.CloseConn();
				}
				#endregion			
			}
			return blnRet;
		}


	}
	#endregion

	#region CollectionList Class
	/// <summary>
	/// CBFactorys 的摘要描述。
	/// </summary>
	[Serializable]
	public class CBFactorys:System.Collections.CollectionBase
	{
		public int NextAddedOrder
		{
			get{return m_NextAddedOrderNo;}
		}
		/// <summary>
		/// Starts at 1 and only ever increases; Remove does not lower it. Example: adding A, B and
		/// C gives 1, 2 and 3, and after B is removed, the next item added gets 4.
		/// </summary>
		private int m_NextAddedOrderNo=1;

		public CBFactorys()
		{
		}

		/// <summary>
		/// The same entity objects are shared, not copied, and Add restamps them, so their
		/// AddedOrderNo changes as seen through the source collection too.
		/// </summary>
		public CBFactorys(CBFactorys objs)
		{
			for(int i=0;i<objs.Count;i++)
			{
				CBFactory moObj=(CBFactory)objs.List[i];
				this.Add(moObj);
			}
		}

		public CBFactorys(CBFactory[] arrObj)
		{
			for(int i=0;i<arrObj.Length;i++)
			{
				CBFactory moObj=arrObj[i];
				this.Add(moObj);
			}
		}

		public CBFactory this[int index]{get{return (CBFactory)List[index];}}
		
		public bool Contains(CBFactory obj){return List.Contains(obj);}

		public int IndexOf(CBFactory obj){return List.IndexOf(obj);}

		public int Add(CBFactory obj)
		{
			// Overwrites any order number the object already had, including one given by another
			// collection.
			obj.AddedOrderNo=this.m_NextAddedOrderNo;
			m_NextAddedOrderNo++;
			return List.Add(obj);
		}
		
		public void AddRange(CBFactorys objs)
		{
			for(int i=0;i<objs.Count;i++)
			{
				CBFactory moObj=(CBFactory)objs.List[i];
				this.Add(moObj);
			}
		}

		public void AddRange(CBFactory[] arrObj)
		{
			for(int i=0;i<arrObj.Length;i++)
			{
				CBFactory moObj=arrObj[i];
				this.Add(moObj);
			}
		}
		
		/// <summary>
		/// The stamp follows the order of addition, not the list position. Example: inserting at
		/// index 0 into a list holding three items gives the new item 4.
		/// </summary>
		public void Insert(int index,CBFactory obj)
		{
			obj.AddedOrderNo=this.m_NextAddedOrderNo;
			m_NextAddedOrderNo++;
			List.Insert(index,obj);
		}

		public void Remove(CBFactory obj){List.Remove(obj);}

		public void CopyTo(CBFactory[] arrObj,int index){List.CopyTo(arrObj,index);}

		/// <summary>
		/// Scans in list order and returns the first match, or null if none matches. The comparison
		/// uses exact, case-sensitive string equality, so untrimmed or differently cased keys do
		/// not match the trimmed loaded values.
		/// </summary>
		public CBFactory Find(string psAreaCode,string psFactoryCode)
		{
			CBFactory moRet=null;
			for(int i=0;i<List.Count;i++)
			{
				if(((CBFactory)List[i]).AreaCode == psAreaCode
					&& ((CBFactory)List[i]).FactoryCode == psFactoryCode)
				{
					moRet=(CBFactory)List[i];
					break;
				}
			}
			return moRet;
		}

		/// <summary>
		/// Returns the first item stamped with that number, or null if none has it.
		/// </summary>
		public CBFactory FindByOrder(int pnAddedOrderNo)
		{
			CBFactory moRet=null;
			for(int i=0;i<List.Count;i++)
			{
				if(((CBFactory)List[i]).AddedOrderNo == pnAddedOrderNo)
				{
					moRet=(CBFactory)List[i];
					break;
				}
			}
			return moRet;
		}

		/// <summary>
		/// Hides CollectionBase's GetEnumerator, so foreach over a CBFactorys variable yields
		/// CBFactory items without a cast.
		/// </summary>
		public CBFactorysEnumerator GetEnumerator()
		{
			return new CBFactorysEnumerator(this);
		}	
	}

	public class CBFactorysEnumerator:System.Collections.IEnumerator
	{
		/// <summary>
		/// Wraps the enumerator of the underlying list, and every member passes straight through to
		/// it.
		/// </summary>
		private System.Collections.IEnumerator _enumerator;
		private System.Collections.IEnumerable _temp;

		public CBFactorysEnumerator(CBFactorys mappings)
		{
			this._temp=(System.Collections.IEnumerable)(mappings);
			this._enumerator = this._temp.GetEnumerator();
		}

		/// <summary>
		/// Casts each element to CBFactory.
		/// </summary>
		public CBFactory Current{get{return (CBFactory)(this._enumerator.Current);}}
	
		object System.Collections.IEnumerator.Current{get{return _enumerator.Current;}}
	
		public bool MoveNext()
		{
			return this._enumerator.MoveNext();
		}
		
		bool System.Collections.IEnumerator.MoveNext(){return _enumerator.MoveNext();}
		
		public void Reset()
		{
			this._enumerator.Reset();
		}
		void System.Collections.IEnumerator.Reset(){_enumerator.Reset();}
	}
	#endregion
}
