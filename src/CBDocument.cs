/*
 * Loads, counts, checks and deletes BDocument rows by calling the BDocumentSelDel_sp stored
 * procedure through CDAL, choosing the operation with a mode string such as 'COUNT',
 * 'ONE_NO_CONTENT', 'PAGE' or 'DELETE'. The single-row loaders hand the first reader row to this
 * instance's DataFromSource. The list loaders create one new CBDocument per row and add it to a
 * CBDocuments collection, which stamps its added order. Each read method opens its own CDAL and
 * closes it in finally, closing any reader first. UpdateReqNO, Delete and DeleteDetail accept an
 * optional caller-owned CDAL and close the connection only when they created it.
 */
namespace SystemBase
{
	using System;
	using System.Data;
	using PelbeRiaDal;

	/// <summary>
	/// Purpose  :BDocument
	/// </summary>
	[Serializable]
	public class CBDocument: CBDocumentEntity
	{
		#region "Class"
		public static readonly  string  ClassName = "CBDocument";
		#endregion

		#region "Methods"

		 #region "Constructors"
		public CBDocument()
		{}
		/// <summary>
		/// Loads without content and ignores LoadNOContent's return value, so when no row matches,
		/// the object keeps its default field values.
		/// </summary>
		public CBDocument(string psRowGuid)
		{
			LoadNOContent(psRowGuid);
		}
		/// <summary>
		/// HasContent picks the 'ONE_WITH_CONTENT' mode over 'ONE_NO_CONTENT'; the two loaders
		/// differ only in that mode string.
		/// </summary>
		public CBDocument(string psRowGuid, bool HasContent)
		{
			if(HasContent)
				LoadWithContent(psRowGuid);
			else
				LoadNOContent(psRowGuid);
		}
		#endregion  //"Constructors"

		#region "Load, GetCount, Exists"

		
		/// <summary>
		/// Returns the integer the procedure yields in 'COUNT' mode. The caught exception is
		/// replaced by a new one carrying only its message text, so callers lose its type and
		/// stack.
		/// </summary>
		public static int GetCount()
		{
			int iCount = 0;
			CDAL oDALC = null;
			try
			{
				oDALC = new CDAL();
				oDALC.CmdType = CmdType.StoredProcedure;
				iCount = oDALC.ExecInt("BDocumentSelDel_sp", "'zh-tw'", "'COUNT'");
			}
			catch ( Exception e )
			{
				throw new  Exception(CBDocument.ClassName + ".GetCount:Error occurred.-->" + e.Message);
			}
			finally
			{
				oDALC.CloseConn();
			}
			return iCount;
		}
		
		/// <summary>
		/// psRowGuid goes through CUtility.Quote before being passed as the row key, the same way
		/// Load and Delete pass it.
		/// </summary>
		public static bool Exists(string psRowGuid)
		{
			bool bExists = false;
			CDAL oDALE = null;
			try
			{
				oDALE = new CDAL();
				oDALE.CmdType = CmdType.StoredProcedure;
				bExists = oDALE.ExecBoolean("BDocumentSelDel_sp", "'zh-tw'", "'EXISTS'", CUtility.Quote(psRowGuid));
			}
			catch(Exception e)
			{
				throw new Exception(CBDocument.ClassName + ".Exists:Error occurred.-->" + e.Message);
			}
			finally
			{
				oDALE.CloseConn();
			}
			return bExists;
		}

		
		/// <summary>
		/// Reads only the first row: it returns true after handing that row to DataFromSource, or
		/// false when the reader is empty, leaving the fields untouched.
		/// </summary>
		public bool LoadNOContent(string psRowGuid)
		{
			IDataReader oRdLOne = null;
			CDAL oDALL = null;
			bool bLoaded = false;
			try
			{
				oDALL = new CDAL();
				oDALL.CmdType = CmdType.StoredProcedure;
				oRdLOne = oDALL.ExecReader("BDocumentSelDel_sp", "'zh-tw'", "'ONE_NO_CONTENT'", CUtility.Quote(psRowGuid));
				if(oRdLOne.Read())
				{
					DataFromSource(oRdLOne);
					bLoaded = true;
				}
				else
					bLoaded = false;
			}
			catch ( Exception e )
			{
				throw new Exception(CBDocument.ClassName + ".Load:Error occurred.-->"  + e.Message);
			}
			finally
			{
				// oRdLOne is still null when ExecReader threw, hence the check; the reader is
				// closed and disposed before the connection is closed.
				if(oRdLOne != null)
				{
					if(!oRdLOne.IsClosed)
						oRdLOne.Close();
					oRdLOne.Dispose();
				}
				oDALL.CloseConn();
			}
			return bLoaded;
		}
		
		/// <summary>
		/// Same flow as LoadNOContent but in 'ONE_WITH_CONTENT' mode. The error text also says
		/// '.Load', so both loaders report the same method name.
		/// </summary>
		public bool LoadWithContent(string psRowGuid)
		{
			IDataReader oRdLOne = null;
			CDAL oDALL = null;
			bool bLoaded = false;
			try
			{
				oDALL = new CDAL();
				oDALL.CmdType = CmdType.StoredProcedure;
				oRdLOne = oDALL.ExecReader("BDocumentSelDel_sp", "'zh-tw'", "'ONE_WITH_CONTENT'", CUtility.Quote(psRowGuid));
				if(oRdLOne.Read())
				{
					DataFromSource(oRdLOne);
					bLoaded = true;
				}
				else
					bLoaded = false;
			}
			catch ( Exception e )
			{
				throw new Exception(CBDocument.ClassName + ".Load:Error occurred.-->"  + e.Message);
			}
			finally
			{
				if(oRdLOne != null)
				{
					if(!oRdLOne.IsClosed)
						oRdLOne.Close();
					oRdLOne.Dispose();
				}
				oDALL.CloseConn();
			}
			return bLoaded;
		}
        #region "Paging"
		/// <summary>
		/// Page index and page size go unchanged to the 'PAGE' mode, and the procedure decides
		/// which rows form a page. When no rows come back, the result is an empty collection, not
		/// null.
		/// </summary>
		public static CBDocuments LoadPage(int pnPageIndex, int pnPageSize)
		{
			CBDocument oCBDocument;
			CBDocuments oCBDocumentColl = null;
			IDataReader oRdLPage = null;
			CDAL oDALLP = null;
			try
			{
				oCBDocumentColl = new CBDocuments();
				oDALLP = new CDAL();
				oDALLP.CmdType = CmdType.StoredProcedure;
				oRdLPage = oDALLP.ExecReader("BDocumentSelDel_sp", "'zh-tw'", "'PAGE'", pnPageIndex, pnPageSize);
				while(oRdLPage.Read())
				{
					oCBDocument = new CBDocument();
					oCBDocument.DataFromSource(oRdLPage);
					oCBDocumentColl.Add(oCBDocument);
					// Clearing the local does not affect the collection, which keeps its own
					// reference to the object.
					oCBDocument = null;
				}
			}
			catch(Exception e)
			{
				throw new Exception(CBDocument.ClassName + ".LoadPage:" + e.Message);
			}
			finally
			{
				if(oRdLPage != null)
				{
					if(!oRdLPage.IsClosed)
						oRdLPage.Close();
					oRdLPage.Dispose();
				}
				oDALLP.CloseConn();
			}
			return oCBDocumentColl;
		}
		#endregion

		#region "LoadBySql, LoadAll, LoadDetail"
		
		
		/// <summary>
		/// Collects every row the 'DETAIL' mode returns for psReqNO; DeleteDetail removes rows by
		/// the same key.
		/// </summary>
		public static CBDocuments LoadDetail(string psReqNO)
		{
			CBDocument oCBDocument;
			CBDocuments oCBDocumentColl = null;
			IDataReader oRdAll = null;
			CDAL oDALAll = null;
			try
			{
				oCBDocumentColl = new CBDocuments();
				oDALAll = new CDAL();
				oDALAll.CmdType = CmdType.StoredProcedure;
				oRdAll = oDALAll.ExecReader("BDocumentSelDel_sp", "'zh-tw'", "'DETAIL'", CUtility.Quote(psReqNO));
				while(oRdAll.Read())
				{
					oCBDocument = new CBDocument();
					oCBDocument.DataFromSource(oRdAll);
					oCBDocumentColl.Add(oCBDocument);
					oCBDocument = null;
				}
			}
			catch(Exception e)
			{
				throw new Exception(CBDocument.ClassName + ".LoadDETAIL:" + e.Message);
			}
			finally
			{
				if(oRdAll != null)
				{
					if(!oRdAll.IsClosed)
						oRdAll.Close();
					oRdAll.Dispose();
				}
				oDALAll.CloseConn();
			}
			return oCBDocumentColl;
		}
		
		
		/// <summary>
		/// Runs psSql as plain text (CmdType.Text) instead of the stored procedure, and each
		/// returned row goes to DataFromSource as is.
		/// </summary>
		public static CBDocuments LoadBySql(string psSql)
		{
			CBDocument oCBDocument;
			CBDocuments oCBDocumentColl = null;
			IDataReader oRdAll = null;
			CDAL oDALAll = null;
			try
			{
				oCBDocumentColl = new CBDocuments();
				oDALAll = new CDAL();
				oDALAll.CmdType = CmdType.Text;
				oRdAll = oDALAll.ExecReader(psSql);
				while(oRdAll.Read())
				{
					oCBDocument = new CBDocument();
					oCBDocument.DataFromSource(oRdAll);
					oCBDocumentColl.Add(oCBDocument);
					oCBDocument = null;
				}
			}
			catch(Exception e)
			{
				throw new Exception(CBDocument.ClassName + ".LoadBySql:" + e.Message);
			}
			finally
			{
				if(oRdAll != null)
				{
					if(!oRdAll.IsClosed)
						oRdAll.Close();
					oRdAll.Dispose();
				}
				oDALAll.CloseConn();
			}
			return oCBDocumentColl;
		}
		//LoadAll
		public static CBDocuments LoadAll()
		{
			// Same read loop as LoadBySql, over the rows of the 'ALL' mode.
			CBDocument oCBDocument;
			CBDocuments oCBDocumentColl = null;
			IDataReader oRdAll = null;
			CDAL oDALAll = null;
			try
			{
				oCBDocumentColl = new CBDocuments();
				oDALAll = new CDAL();
				oDALAll.CmdType = CmdType.StoredProcedure;
				oRdAll = oDALAll.ExecReader("BDocumentSelDel_sp", "'zh-tw'", "'ALL'");
				while(oRdAll.Read())
				{
					oCBDocument = new CBDocument();
					oCBDocument.DataFromSource(oRdAll);
					oCBDocumentColl.Add(oCBDocument);
					oCBDocument = null;
				}
			}
			catch(Exception e)
			{
				throw new Exception(CBDocument.ClassName + ".LoadAll:" + e.Message);
			}
			finally
			{
				if(oRdAll != null)
				{
					if(!oRdAll.IsClosed)
						oRdAll.Close();
					oRdAll.Dispose();
				}
				oDALAll.CloseConn();
			}
			return oCBDocumentColl;
		}
		#endregion //"LoadBySql, LoadAll"

		#endregion //"LoadDetail, LoadAll, Exists"

		#region "Insert, Update, Delete"

		
		/// <summary>
		/// Builds one UPDATE whose WHERE clause ORs together a RowID test per item. For example,
		/// items r1 and r2 give "update BDocument set ReqNO=Quote(req) where  RowID=Quote(r1) Or
		/// RowID=Quote(r2)". An empty collection returns false without touching the database, since
		/// the WHERE clause would have no condition.
		/// </summary>
		public static bool UpdateReqNO(CDAL oDAL, string psReqNO, CBDocuments objs )
		{
			string sql, oLink;
			// Records ownership before oDAL is reassigned below, because afterwards oDAL alone can
			// no longer tell whether the caller supplied it.
			bool bOwnDAL = (oDAL == null);
			try
			{
				if(objs.Count > 0)
				{	
					sql = " update BDocument set ReqNO=" + CUtility.Quote(psReqNO) + " where ";
					oLink = string.Empty;
					for(int i=0; i < objs.Count ; i++)
					{
						sql += oLink;
						sql = sql + " RowID=" + CUtility.Quote(objs[i].RowID);
						oLink = " Or ";
					}
					
					if(oDAL == null)
						oDAL = new CDAL();

					// CmdType is set on oDAL itself, so a caller-supplied CDAL keeps CmdType.Text
					// after this call.
					oDAL.CmdType = CmdType.Text;
					oDAL.ExecNonQuery(sql);
					
					// A caller's CDAL stays open for its further work; only one created here is
					// closed, on success and in the catch.
					if(bOwnDAL)
						oDAL.CloseConn();
					return true;
				}
				else
					return false;
			}
			catch(Exception e)
			{
				////當物件沒傳進來時關閉DB
				if(bOwnDAL && oDAL != null)
					oDAL.CloseConn();
				throw new Exception(CBDocument.ClassName + ".UpdateReqNO:" + e.Message);
			}
		}

		
		/// <summary>
		/// Returns true whenever it returns; a failure surfaces only as an exception. With poDAL
		/// supplied, the delete runs on the caller's connection, which is left open.
		/// </summary>
		public static bool Delete(CDAL poDAL, string psRowGuid)
		{
			bool bDeleted = true;
			CDAL oDALD;
			if(poDAL == null)
			{
				oDALD = new CDAL();
			}
			else
				oDALD = poDAL;
			try
			{
				oDALD.CmdType = CmdType.StoredProcedure;
				oDALD.ExecNonQuery("BDocumentSelDel_sp", "'zh-tw'", "'DELETE'", CUtility.Quote(psRowGuid));
			}
			catch ( Exception e )
			{
				throw new Exception(CBDocument.ClassName + ".Delete:Error occurred.-->"  + e.Message);
			}
			finally
			{
				if(poDAL == null)
				{
					oDALD.CloseConn();
				}
			}
			return bDeleted;
		}

		
		/// <summary>
		/// Removes rows by ReqNO in 'DELETE_DETAIL' mode and follows the same connection ownership
		/// rule as Delete.
		/// </summary>
		public static bool DeleteDetail(CDAL poDAL, string psReqNO)
		{
			bool bDeleted = true;
			CDAL oDALD;
			if(poDAL == null)
			{
				oDALD = new CDAL();
			}
			else
				oDALD = poDAL;
			try
			{
				oDALD.CmdType = CmdType.StoredProcedure;
				oDALD.ExecNonQuery("BDocumentSelDel_sp", "'zh-tw'", "'DELETE_DETAIL'", CUtility.Quote(psReqNO));
			}
			catch ( Exception e )
			{
				throw new Exception(CBDocument.ClassName + ".DeleteDetail:Error occurred.-->"  + e.Message);
			}
			finally
			{
				if(poDAL == null)
				{
					oDALD.CloseConn();
				}
			}
			return bDeleted;
		}
		#endregion
		#endregion
	}
}
