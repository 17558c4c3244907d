/*
 * Reads and deletes option-item rows, sending most requests through the stored procedure
 * BReqOptionItemSelDel_sp; its first argument is a fixed literal and its second is a quoted mode
 * word that picks the operation. GetOptionItemBySQL, LoadBySql and GetOptionItemCode run text SQL
 * instead. Each method opens its own CDAL, sets CmdType before executing, and closes the
 * connection in finally. DeleteDetail and Delete differ: they reuse a caller's CDAL when one is
 * given and leave it open. DataFromSource turns result rows into objects, and CBReqOptionItems
 * gathers them and numbers them in read order. Failures are rethrown as a plain Exception whose
 * text is a class and method prefix plus the original message.
 */
using System;
using System.Data;
using PelbeRiaDal;
namespace SystemBase
{	[Serializable]
	public class CBReqOptionItem : CBReqOptionItemEntity
	{	public static new readonly string ClassName = "CBReqOptionItem";

		/// <summary>
		/// The base constructor runs SetDefaultValue, so a fresh instance counts as a new row that
		/// has not been saved.
		/// </summary>
		public CBReqOptionItem():base()
		{
		}
		#region COUNT METHOD
		/// <summary>
		/// Returns the integer the procedure yields in COUNT mode. No filter argument is passed.
		/// </summary>
		public static int GetCount() 
		{	int nCount = 0;
			CDAL oDAL=null;
		
			try
			{	oDAL= new CDAL(); 
				oDAL.CmdType = CmdType.StoredProcedure;
				// Both the mode word and the fixed first argument carry their own single quotes
				// inside the C# literal.
				nCount= oDAL.ExecInt("BReqOptionItemSelDel_sp", 
					"'zh-tw'",
					"'COUNT'"
					);
			}
			catch(Exception ex)
			{	throw new Exception(ClassName + ".GetCount:Error occurred.-->" + ex.Message); 
			}
			finally
			{	oDAL.CloseConn();
			}
			return nCount;
		}
		#endregion

		/// <summary>
		/// True when the procedure reports a match for this option ID and item code in EXISTS mode.
		/// </summary>
		public static bool Exists(int pnOptionID, string psItemCode)
		{	bool exist = false;
			CDAL oDAL = null;
			try
			{	oDAL = new CDAL(); 
				oDAL.CmdType = CmdType.StoredProcedure;
				exist = oDAL.ExecBoolean("BReqOptionItemSelDel_sp", 
					"'zh-tw'",
					"'EXISTS'",
					pnOptionID,
					CUtility.Quote(psItemCode));
			}
			catch(Exception ex) 
			{	throw new Exception(ClassName + ".Exists:Error occurred.-->" + ex.Message); 
			}
			finally
			{	oDAL.CloseConn();
			}
			return exist ;

		}

		public static bool Exists(int pnRowID)
		{	bool exist = false;
			CDAL oDAL = null;
			try
			{	oDAL = new CDAL(); 
				oDAL.CmdType = CmdType.StoredProcedure;
				// EXISTS2 mode takes the row ID alone.
				exist = oDAL.ExecBoolean("BReqOptionItemSelDel_sp", 
					"'zh-tw'",
					"'EXISTS2'",
					pnRowID);
			}
			catch(Exception ex) 
			{	throw new Exception(ClassName + ".Exists:Error occurred.-->" + ex.Message); 
			}
			finally
			{	oDAL.CloseConn();
			}
			return exist ;

		}
		/// <summary>
		/// Fills this instance from the first row of ONE mode and returns true, and any further
		/// rows are ignored. With no row it returns false and leaves every field as it was,
		/// IsNewAdded included.
		/// </summary>
		public bool Load(int pnOptionID, string psItemCode) 
		{	IDataReader dr=null;
			CDAL oDAL=null;
			bool bFound=false;
			try
			{	
				oDAL = new CDAL(); 
				oDAL.CmdType = CmdType.StoredProcedure;
				dr = oDAL.ExecReader("BReqOptionItemSelDel_sp", 
				"'zh-tw'",
				"'ONE'",
				pnOptionID,
				CUtility.Quote(psItemCode));
				if(dr.Read()==true)         //<--had data
				{	
					// DataFromSource also clears IsNewAdded and IsDeleted, so a later Save sends
					// EDIT for this row instead of NEW.
					DataFromSource(dr);
					bFound = true;
				}
				else                      //<-- don't find any item that mit the condition
				{	bFound = false;
				}
			}	
			catch(Exception ex)
			{	throw new Exception(ClassName + ".Load:" + "Error occurred.-->" + ex.Message);
			}
			finally
			{	if(dr!=null)
				{	if(!dr.IsClosed)
						dr.Close();
					dr.Dispose();
				}
				// The reader is released before the connection is closed. dr is still null here
				// when ExecReader itself threw, hence the null check above.
				oDAL.CloseConn();
			}
			return bFound;
		}
		/// <summary>
		/// Same as the other Load, but looks the row up by the given ID in ONE_BY_ID mode.
		/// </summary>
		public bool Load(int pnItemID) 
		{	IDataReader dr=null;
			CDAL oDAL=null;
			bool bFound=false;
			try
			{	
				oDAL = new CDAL(); 
				oDAL.CmdType = CmdType.StoredProcedure;
				dr = oDAL.ExecReader("BReqOptionItemSelDel_sp", 
				"'zh-tw'",
				"'ONE_BY_ID'",
				pnItemID);
				if(dr.Read()==true)         //<--had data
				{	
					DataFromSource(dr);
					bFound = true;
				}
				else                      //<-- don't find any item that mit the condition
				{	bFound = false;
				}
			}	
			catch(Exception ex)
			{	throw new Exception(ClassName + ".Load:" + "Error occurred.-->" + ex.Message);
			}
			finally
			{	if(dr!=null)
				{	if(!dr.IsClosed)
						dr.Close();
					dr.Dispose();
				}
				oDAL.CloseConn();
			}
			return bFound;
		}


		/// <summary>
		/// Runs the SQL text exactly as given and returns the whole DataSet. Errors are labelled
		/// GetAllAssertbyRoomID, not with this method's name, which matters when searching logs.
		/// </summary>
		public static DataSet GetOptionItemBySQL(string sql)
		{	CDAL oDAL = null;
			DataSet ds;
			try
			{	oDAL = new CDAL(); 
				oDAL.CmdType = CmdType.Text;
				ds = oDAL.GetDataSet(sql);
				return ds;
			}
			catch(Exception ex)  
			{	throw new Exception(ClassName + ".GetAllAssertbyRoomID:" + ex.Message); 
			}
			finally
			{	oDAL.CloseConn();
			}		

		}

		/// <summary>
		/// Maps each row of the given SQL text with DataFromSource, so the query must return every
		/// column that method reads by name, ReqDesc included. An empty result gives an empty
		/// collection, not null.
		/// </summary>
		public static CBReqOptionItems LoadBySql(string psSql) 
		{	CBReqOptionItem item;
			CBReqOptionItems items = null;
			IDataReader dr = null;
			CDAL objDAL=null;
			try
			{	items = new CBReqOptionItems();
				objDAL = new CDAL(); 
				objDAL.CmdType = CmdType.Text;
				dr = objDAL.ExecReader(psSql);
				while (dr.Read())
				{	item = new CBReqOptionItem();
					item.DataFromSource(dr);
					items.Add(item);
					item = null;
				}
				return items;
			}
			catch(Exception ex) 
			{	throw new Exception(ClassName + ".LoadBySql:"+ex.Message);
			}
			finally
			{	if(dr!=null)
				{	if(!dr.IsClosed)
						dr.Close();
					dr.Dispose();
				}
				objDAL.CloseConn();
			}
		}
		/// <summary>
		/// Instance method that reads no instance field. It returns the DETAIL_BY_ID rows for an
		/// option as a DataSet, the same call LoadDetail(int) maps to objects. Its errors are
		/// labelled LoadDataExactACvw.
		/// </summary>
		public DataSet LoadDataSet(int pnOptionID)
		{	CDAL oDAL = null;
			DataSet ds;
			try
			{	oDAL = new CDAL(); 
				oDAL.CmdType = CmdType.StoredProcedure;
				ds = oDAL.GetDataSet("BReqOptionItemSelDel_sp", 
					"'zh-tw'",
					"'DETAIL_BY_ID'",
					pnOptionID);
				return ds;
			}
			catch(Exception ex)  
			{	throw new Exception(ClassName + ".LoadDataExactACvw:" + ex.Message); 
			}
			finally
			{	oDAL.CloseConn();
			}
		}



		/// <summary>
		/// Builds one CBReqOptionItem per DETAIL_BY_ID row, and the collection stamps them 1, 2, 3
		/// and so on in read order.
		/// </summary>
		public static CBReqOptionItems LoadDetail(int pnOptionID) 
		{	CBReqOptionItem item;
			CBReqOptionItems items = null;
			IDataReader dr = null;
			CDAL objDAL=null;
			// The CDAL is created before the try block, so a failure while constructing it
			// propagates unwrapped. The same holds for the other two LoadDetail overloads.
			objDAL = new CDAL(); 
			objDAL.CmdType = CmdType.StoredProcedure;
			try
			{	items = new CBReqOptionItems();
				dr = objDAL.ExecReader("BReqOptionItemSelDel_sp", 
					"'zh-tw'",
					"'DETAIL_BY_ID'",
					pnOptionID);
				while (dr.Read())
				{	item = new CBReqOptionItem();
					item.DataFromSource(dr);
					items.Add(item);
					item = null;
				}
				return items;
			}
			catch(Exception ex) 
			{	throw new Exception(ClassName + ".LoadDetail:"+ex.Message);
			}
			finally
			{	if(dr!=null)
				{	if(!dr.IsClosed)
						dr.Close();
					dr.Dispose();
				}
				objDAL.CloseConn();
			}
		}
		/// <summary>
		/// DETAIL_BY_TYPECODE variant, keyed on a type code only.
		/// </summary>
		public static CBReqOptionItems LoadDetail(string psTypeCode) 
		{	CBReqOptionItem item;
			CBReqOptionItems items = null;
			IDataReader dr = null;
			CDAL objDAL=null;
			objDAL = new CDAL(); 
			objDAL.CmdType = CmdType.StoredProcedure;
			try
			{	items = new CBReqOptionItems();
				dr = objDAL.ExecReader("BReqOptionItemSelDel_sp", 
					"'zh-tw'",
					"'DETAIL_BY_TYPECODE'",
					CUtility.Quote(psTypeCode));
				while (dr.Read())
				{	item = new CBReqOptionItem();
					item.DataFromSource(dr);
					items.Add(item);
					item = null;
				}
				return items;
			}
			catch(Exception ex) 
			{	throw new Exception(ClassName + ".LoadDetail:"+ex.Message);
			}
			finally
			{	if(dr!=null)
				{	if(!dr.IsClosed)
						dr.Close();
					dr.Dispose();
				}
				objDAL.CloseConn();
			}
		}
		/// <summary>
		/// DETAIL mode, filtered by both type code and option code. GetDataSet with the same two
		/// arguments makes the identical call but returns a DataSet.
		/// </summary>
		public static CBReqOptionItems LoadDetail(string psTypeCode,string psOptionCode) 
		{	CBReqOptionItem item;
			CBReqOptionItems items = null;
			IDataReader dr = null;
			CDAL objDAL=null;
			objDAL = new CDAL(); 
			objDAL.CmdType = CmdType.StoredProcedure;
			try
			{	items = new CBReqOptionItems();
				dr = objDAL.ExecReader("BReqOptionItemSelDel_sp", 
					"'zh-tw'",
					"'DETAIL'",
					CUtility.Quote(psTypeCode),
					CUtility.Quote(psOptionCode));
				while (dr.Read())
				{	item = new CBReqOptionItem();
					item.DataFromSource(dr);
					items.Add(item);
					item = null;
				}
				return items;
			}
			catch(Exception ex) 
			{	throw new Exception(ClassName + ".LoadDetail:"+ex.Message);
			}
			finally
			{	if(dr!=null)
				{	if(!dr.IsClosed)
						dr.Close();
					dr.Dispose();
				}
				objDAL.CloseConn();
			}
		}
		public static DataSet GetDataSet(string psTypeCode,string psOptionCode)
		{	CDAL oDAL = null;
			DataSet ds;
			try
			{	oDAL = new CDAL(); 
				oDAL.CmdType = CmdType.StoredProcedure;
				ds = oDAL.GetDataSet("BReqOptionItemSelDel_sp", 
					"'zh-tw'",
					"'DETAIL'",
					CUtility.Quote(psTypeCode),
					CUtility.Quote(psOptionCode));
				return ds;
			}
			catch(Exception ex)  
			{	throw new Exception(ClassName + ".LoadDetail:" + ex.Message); 
			}
			finally
			{	oDAL.CloseConn();
			}		
		}
		/// <summary>
		/// DataSet counterpart of LoadDetail(string), using the same DETAIL_BY_TYPECODE call.
		/// </summary>
		public static DataSet GetDataSet(string psTypeCode)
		{	CDAL oDAL = null;
			DataSet ds;
			try
			{	oDAL = new CDAL(); 
				oDAL.CmdType = CmdType.StoredProcedure;
				ds = oDAL.GetDataSet("BReqOptionItemSelDel_sp", 
					"'zh-tw'",
					"'DETAIL_BY_TYPECODE'",
					CUtility.Quote(psTypeCode));
				return ds;
			}
			catch(Exception ex)  
			{	throw new Exception(ClassName + ".LoadDetail:" + ex.Message); 
			}
			finally
			{	oDAL.CloseConn();
			}		
		}
		/// <summary>
		/// Text query on BReqOptionItem_vw that matches type code, option code and ItemCDesc
		/// together, each passed through CUtility.Quote. It returns whatever ExecString yields, and
		/// its error prefix is a literal, not ClassName.
		/// </summary>
		public static string GetOptionItemCode(string TypeCode,string OptionCode,string ItemCDesc)
		{	CDAL	oDAL = null;
			string item="";
			try
			{	oDAL = new CDAL(); 
				oDAL.CmdType = CmdType.Text;
				string sql;
				sql="select ItemCode from BReqOptionItem_vw where TypeCode="+CUtility.Quote(TypeCode)+
					" and OptionCode="+CUtility.Quote(OptionCode)+" and ItemCDesc="+CUtility.Quote(ItemCDesc);
				item=oDAL.ExecString(sql);
			}
			catch(Exception ex)
			{	throw new Exception("CBReqOptionItem.GetOptionItemCode:" + ex.Message);
			}
			finally
			{	oDAL.CloseConn();
			}
			return item;
		}

		/// <summary>
		/// Sends DELETE_DETAIL for one option ID. It either returns true or throws, so false never
		/// reaches a caller. A passed CDAL is used as is and stays open for the caller; only a CDAL
		/// created here is closed.
		/// </summary>
		public static bool DeleteDetail(CDAL poDAL, int pnOptionID)
		{
			bool bRtn=false;
			CDAL oDAL;
			if(poDAL==null)
			{	oDAL= new CDAL();
			}
			else
			{	oDAL = poDAL;
			}
			oDAL.CmdType = CmdType.StoredProcedure;
			try
			{	oDAL.ExecNonQuery("BReqOptionItemSelDel_sp", 
					"'zh-tw'",
					"'DELETE_DETAIL'",
					pnOptionID);
				bRtn = true;
			}
			catch(Exception ex) 
			{	throw new Exception(ClassName + ".DeleteDetail:"+ex.Message);
			}
			finally
			{	if(poDAL==null)
				{	oDAL.CloseConn();
				}
			}
			return bRtn;
	
		}

		public static bool Delete(CDAL poDAL, int pnOptionID, string psItemCode)
		{
			bool bRtn = true;
			CDAL oDAL;
			if(poDAL==null)
			{	oDAL= new CDAL();
			}
			else
			{	oDAL = poDAL;
			}
			
			try
			{	oDAL.CmdType = CmdType.StoredProcedure;
				// The result is the procedure's boolean, so it can be false without an exception,
				// unlike DeleteDetail.
				bRtn = oDAL.ExecBoolean("BReqOptionItemSelDel_sp", 
					"'zh-tw'",
					"'DELETE'",
					pnOptionID,
					CUtility.Quote(psItemCode));
			}
			catch(Exception ex) 
			{	throw new Exception(ClassName + ".Delete:"+"Error occurred.-->"+ ex.Message);
			}
			finally
			{	if(poDAL==null)
				{	oDAL.CloseConn();
				}
			}

			return bRtn;
		
		}


	}
}
