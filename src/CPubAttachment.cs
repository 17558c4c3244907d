/*
 * Stores one attachment record in a database table through stored procedures called via CDAL, and
 * manages the matching file on disk. The static Exists, Load and LoadXxx methods each open their
 * own CDAL, turn rows into objects with DataFromSource and close the connection in finally. The
 * instance Save chooses NEW, EDIT or DELETE from the IsNewAdded and IsDeleted flags. UploadFiles
 * replaces every attachment of a RefNo: it deletes the old rows and files, writes each posted file
 * under a sequence-prefixed name, then saves a row on one shared CDAL. DownloadToClient and
 * DeletePhysicalFile act only on files whose directory matches the given folder.
 */
using System;
using System.Data;
using System.Web;
using System.IO;
using PelbeRiaDal;

namespace SystemBase
{
	[Serializable]
	public class CPubAttachment
	{
		//class name
		public static readonly string ClassName= "CPubAttachment";


		//field
		private string m_RefNo;
		private string m_ServerPath;
		private string m_OriginalFileName;
		private string m_UniqueFileName;
		private decimal m_FileLength;
		private string m_FileType;
		private string m_CreateBy;
		private DateTime m_CreateTime;
		private int m_RowID;

		/// <summary>
		/// Together with m_IsDeleted this is the state Save reads: an object stays new until
		/// DataFromSource fills it from a database row.
		/// </summary>
		private bool m_IsNewAdded;
		private bool m_IsDeleted;
		private int m_AddedOrderNo;

		private string m_CallerLanguage;


		//Property
		public string RefNo
		{
			get { return m_RefNo;}
			set { m_RefNo = value;}
		}

		public string ServerPath
		{
			get { return m_ServerPath;}
			set { m_ServerPath = value;}
		}

		public string OriginalFileName
		{
			get { return m_OriginalFileName;}
			set { m_OriginalFileName = value;}
		}

		public string UniqueFileName
		{
			get { return m_UniqueFileName;}
			set { m_UniqueFileName = value;}
		}

		public decimal FileLength
		{
			get { return m_FileLength;}
			set { m_FileLength = value;}
		}

		public string FileType
		{
			get { return m_FileType;}
			set { m_FileType = value;}
		}

		public string CreateBy
		{
			get { return m_CreateBy;}
			set { m_CreateBy = value;}
		}

		public DateTime CreateTime
		{
			get { return m_CreateTime;}
			set { m_CreateTime = value;}
		}

		public int RowID
		{
			get { return m_RowID;}
			set { m_RowID = value;}
		}


		public bool IsNewAdded
		{
			get { return m_IsNewAdded;}
			set { m_IsNewAdded = value;}
		}


		public bool IsDeleted
		{
			get { return m_IsDeleted;}
			set { m_IsDeleted = value;}
		}


		public int AddedOrderNo
		{
			get { return m_AddedOrderNo;}
			set { m_AddedOrderNo = value;}
		}

		public string CallerLanguage
		{
			get { return m_CallerLanguage; }
			set { m_CallerLanguage = value; }
		}

		//construction
		public CPubAttachment()
		{
			// Starts every object as new and not deleted, with empty strings, so Save on a fresh
			// object inserts.
			SetDefaultValue();
		}

		//method
		public CPubAttachment Copy()
		{
			// Copies every field, including the state flags, so saving the copy takes the same
			// NEW, EDIT or DELETE path as the original.
			CPubAttachment loObj = new CPubAttachment();
			loObj.RefNo = m_RefNo;
			loObj.ServerPath = m_ServerPath;
			loObj.OriginalFileName = m_OriginalFileName;
			loObj.UniqueFileName = m_UniqueFileName;
			loObj.FileLength = m_FileLength;
			loObj.FileType = m_FileType;
			loObj.CreateBy = m_CreateBy;
			loObj.CreateTime = m_CreateTime;
			loObj.RowID = m_RowID;

			loObj.IsNewAdded = m_IsNewAdded;
			loObj.IsDeleted = m_IsDeleted;
			loObj.AddedOrderNo = m_AddedOrderNo;
			loObj.CallerLanguage = m_CallerLanguage;
			return loObj;
		}
		
		//exist in database?
		public static bool Exists(int pnRowID)
		{
			bool lbRet = false;

			CDAL loDAL = null;
			try
			{
				loDAL = new CDAL();
				loDAL.CmdType = CmdType.StoredProcedure;
				// Arguments are sent already quoted: the literal strings carry their own single
				// quotes, string values go through CUtility.Quote, and numbers are sent as they
				// are.
				lbRet = loDAL.ExecBoolean("PubAttachmentSelDel_sp"
					                      ,"'zh-tw'"
					                      ,"'EXISTS_ID'"
					                      ,pnRowID);
			}
			catch(Exception e)
			{
				// Any failure is rethrown as a plain Exception that keeps only the inner message,
				// prefixed with class and method name.
				throw new Exception(ClassName + ".Exists:Error occurred.-->" + e.Message);
			}
			finally
			{
				// Runs on success and on failure, so the connection opened above is closed either
				// way.
				loDAL.CloseConn();
			}

			return lbRet;
		}


		//exist in database?
		public static bool Exists(string psUniqueFileName)
		{
			bool lbRet = false;

			CDAL loDAL = null;
			try
			{
				loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;
				lbRet = loDAL.ExecBoolean("PubAttachmentSelDel_sp"
					,"'zh-tw'"
					,"'EXISTS'"
					,CUtility.Quote(psUniqueFileName));
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".Exists:Error occurred.-->" + e.Message);
			}
			finally
			{
				loDAL.CloseConn();
			}

			return lbRet;
		}

		//exist in database?
		public static bool ExistsByRefNo(string psRefNo)
		{
			bool lbRet = false;

			CDAL loDAL = null;
			try
			{
				loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;
				lbRet = loDAL.ExecBoolean("pubAttachmentSelDel_sp"
					,"'zh-tw'"
					,"'EXISTS_REFNO'"
					,CUtility.Quote(psRefNo));
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".ExistsByRefNo:Error occurred.-->" + e.Message);
			}
			finally
			{
				loDAL.CloseConn();
			}

			return lbRet;
		}

		//load
		public bool Load(int pnRowID)
		{
			IDataReader dr = null;
			CDAL loDAL = null;

			bool lbRet = false;
		
			try
			{
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;
				dr = loDAL.ExecReader("PubAttachmentSelDel_sp"
					                  ,"'zh-tw'"
					                  ,"'ONE_ID'"
					                  ,pnRowID);
				// Only the first row is used; with no row the method returns false and leaves the
				// fields as they were.
				if (dr.Read())
				{
					//get data from reader
					DataFromSource(dr);	
					lbRet = true;
				}
				else
				{
					lbRet = false;
				}
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".Load:Error occurred.-->" + e.Message);
			}
			finally
			{
				// The reader is closed and disposed before the connection is closed.
				if(dr != null)
				{
					if (!dr.IsClosed)
						dr.Close();
					dr.Dispose();
				}

				loDAL.CloseConn();
				
			}	
			return lbRet;		
		}

		//load
		public bool Load(string psUniqueFileName)
		{
			IDataReader dr = null;
			CDAL loDAL = null;

			bool lbRet = false;
		
			try
			{
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;
				dr = loDAL.ExecReader("PubAttachmentSelDel_sp"
					                  ,"'zh-tw'"
					                  ,"'ONE'"
					                  ,CUtility.Quote(psUniqueFileName));
				if (dr.Read())
				{
					//get data from reader
					DataFromSource(dr);	
					lbRet = true;
				}
				else
				{
					lbRet = false;
				}
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".Load:Error occurred.-->" + e.Message);
			}
			finally
			{
				if(dr != null)
				{
					if (!dr.IsClosed)
						dr.Close();
					dr.Dispose();
				}

				loDAL.CloseConn();
				
			}	
			return lbRet;		
		}

		//load page
		public static CPubAttachments LoadPage(int pnPageIndex, int pnPageSize)
		{
			CPubAttachment loObj;
			CPubAttachments loObjs = null;
			
			IDataReader dr = null;
			CDAL loDAL = null;
			try
			{
				loObjs = new CPubAttachments();
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;
				// Page index and size are handed to the procedure without any check here.
				dr = loDAL.ExecReader("PubAttachmentSelDel_sp"
					                  ,"'zh-tw'"
					                  ,"'PAGE'"
					                  ,pnPageIndex
					                  ,pnPageSize);
				// Each row becomes a fresh object; a query that returns no rows gives an empty
				// collection, not null.
				while (dr.Read())
				{
					loObj = new CPubAttachment();
					loObj.DataFromSource(dr);
					loObjs.Add(loObj);
					loObj = null;
				}
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".LoadPage:" + e.Message);			
			}
			finally
			{
				if(dr != null)
				{
					if (!dr.IsClosed)
						dr.Close();
					dr.Dispose();
				}

				loDAL.CloseConn();
				
			}
	
			return loObjs;
		}

		//load by sql statement
		public static CPubAttachments LoadBySql(string psSql)
		{
			CPubAttachment loObj;
			CPubAttachments loObjs = null;
			
			IDataReader dr = null;
			CDAL loDAL = null;
			try
			{
				loObjs = new CPubAttachments();
                loDAL = new CDAL();
                // The text command must return the columns DataFromSource reads (RefNo through
                // RowID), or reading a row fails and the error is rethrown.
                loDAL.CmdType = CmdType.Text;
				dr = loDAL.ExecReader(psSql);

				while (dr.Read())
				{
					loObj = new CPubAttachment();
					loObj.DataFromSource(dr);
					loObjs.Add(loObj);
					loObj = null;
				}
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".LoadBySql:" + e.Message);			
			}
			finally
			{
				if(dr != null)
				{
					if (!dr.IsClosed)
						dr.Close();
					dr.Dispose();
				}

				loDAL.CloseConn();
				
			}
	
			return loObjs;
		}

		//load all
		public static CPubAttachments LoadAll()
		{
			CPubAttachment loObj;
			CPubAttachments loObjs = null;
			
			IDataReader dr = null;
			CDAL loDAL = null;
			try
			{
				loObjs = new CPubAttachments();
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;
				dr = loDAL.ExecReader("PubAttachmentSelDel_sp"
					                  ,"'zh-tw'"
					                  ,"'ALL'");
				while (dr.Read())
				{
					loObj = new CPubAttachment();
					loObj.DataFromSource(dr);
					loObjs.Add(loObj);
					loObj = null;
				}
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".LoadAll:" + e.Message);			
			}
			finally
			{
				if(dr != null)
				{
					if (!dr.IsClosed)
						dr.Close();
					dr.Dispose();
				}

				loDAL.CloseConn();
				
			}
	
			return loObjs;
		}

		//save
		public bool Save(CDAL poDAL)
		{
			// The flags map to an action: new and deleted does nothing, new gives NEW, stored and
			// deleted gives DELETE, stored gives EDIT.
			string lsAction = "";
			if (IsNewAdded)
			{
				// An object that was added and then removed before it was ever stored has no row,
				// so nothing is sent and the call counts as success.
				if (IsDeleted)
					return true;
				else
					lsAction = "NEW";
			}
			else
			{
				if (IsDeleted)
					lsAction = "DELETE";
				else
					lsAction = "EDIT";
			}

			// EDIT and DELETE find the row by RowID, so 0 is rejected before any database call.
			if (lsAction != "NEW")
			{
				if (m_RowID == 0)
				{
					throw new Exception(ClassName + ".Save:RowID can not be empty.");
				}
			}

			CDAL loDAL;
			// A CDAL passed in belongs to the caller and is left open, so several saves can share
			// one connection, as UploadFiles does; a local one is closed below on both paths.
			if (poDAL == null)
			{
                loDAL = new CDAL();
			}
			else
			{
                loDAL = poDAL;
			}

			try
			{
				if (lsAction != "DELETE")
				{
					loDAL.CmdType = CmdType.StoredProcedure;
					// NEW and EDIT use the same procedure and differ only in the action argument;
					// RowID is sent for NEW as well, as 0 on a fresh object.
					loDAL.ExecNonQuery("PubAttachmentNewEdt_sp"
								,"'zh-tw'"
								,lsAction
								,CUtility.ToSQL(m_RefNo,"STRING")
								,"N" + CUtility.ToSQL(m_ServerPath,"STRING")
								,"N" + CUtility.ToSQL(m_OriginalFileName,"STRING")
								,"N" + CUtility.ToSQL(m_UniqueFileName,"STRING")
								,m_FileLength
								,CUtility.ToSQL(m_FileType,"STRING")
								,"N" + CUtility.ToSQL(m_CreateBy,"STRING")
								,CUtility.ToSQL(m_CreateTime,"DATE")
								,m_RowID);
				}
				else
				{
					loDAL.CmdType = CmdType.StoredProcedure;
					loDAL.ExecNonQuery("PubAttachmentSelDel_sp"
						,"'zh-tw'"
						,"'DELETE'"
						,m_RowID);
				}
				
				//if local DAL, close it!
				if (poDAL == null)
				{
					loDAL.CloseConn();
				}

				return true;
			}
			catch(Exception e)
			{
				//if local DAL, close it!
				if (poDAL == null)
				{
					loDAL.CloseConn();
				}


				throw new Exception(ClassName + ".Save:" + e.Message);
			}
		}	
		
			
		//delete
		public static bool Delete(int pnRowID, string psLUpBy)
		{	
			if (pnRowID == 0)
				throw new Exception(ClassName + ".Delete:RowID can not be empty.");

			try
			{
				CPubAttachment obj = new CPubAttachment();

				// Load marks the object as stored, so Save issues DELETE; if no row matches, the
				// object stays new and Save sends nothing.
				obj.Load(pnRowID);

				obj.IsDeleted = true;
				obj.Save(null);

				// The file is removed only after the row is deleted, and DeletePhysicalFile
				// ignores its own errors, so a file that cannot be removed does not fail the call.
				DeletePhysicalFile(obj.ServerPath,obj.UniqueFileName);
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".Delete:" + e.Message);
			}

			return true;
		}

		//delete
		public static bool Delete(string psUniqueFileName, string psLUpBy)
		{	
			// Only the empty string is rejected here.
			if (psUniqueFileName == "")
				throw new Exception(ClassName + ".Delete:UniqueFileName can not be empty.");

			try
			{
				CPubAttachment obj = new CPubAttachment();

				obj.Load(psUniqueFileName);

				obj.IsDeleted = true;
				obj.Save(null);

				DeletePhysicalFile(obj.ServerPath,obj.UniqueFileName);
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".Delete:" + e.Message);
			}

			return true;
		}

    //////////////////////////////////////////////////////////////////////
    //extend


		//Load By RefNo
		public static CPubAttachments LoadByRefNo(string psRefNo)
		{
			CPubAttachment loObj;
			CPubAttachments loObjs = null;
			
			IDataReader dr = null;
			CDAL loDAL = null;
			try
			{
				loObjs = new CPubAttachments();
                loDAL = new CDAL();
                loDAL.CmdType = CmdType.StoredProcedure;
				// Returns every row that shares the RefNo, in whatever order the procedure gives.
				dr = loDAL.ExecReader("pubAttachmentSelDel_sp"
					,"'zh-tw'"
					,"'LOAD_BY_REFNO'"
					,CUtility.Quote(psRefNo));
				while (dr.Read())
				{
					loObj = new CPubAttachment();
					loObj.DataFromSource(dr);
					loObjs.Add(loObj);
					loObj = null;
				}
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".LoadByRefNo:" + e.Message);			
			}
			finally
			{
				if(dr != null)
				{
					if (!dr.IsClosed)
						dr.Close();
					dr.Dispose();
				}

				loDAL.CloseConn();
				
			}
	
			return loObjs;
		}

		//Delete By RefNo
		public static void DeleteByRefNo(string psRefNo)
		{
			CPubAttachments loObjs = null;

			// Each Delete reloads its row by unique file name and uses its own connections.
			loObjs = LoadByRefNo(psRefNo);

			foreach (CPubAttachment loObj in loObjs)
			{
				Delete(loObj.UniqueFileName,"");
			}
		}

		//download
		public static void DownloadToClient(
			System.Web.HttpResponse response, 
			string path, 
			string uniqueFilename)
		{
			// For a blank name an alert script is written into the response and no file headers
			// are sent.
			if (uniqueFilename.Trim() == "")
			{
                response.Write("<script>alert('Invalid filename!');</script>");
                return;
			}


			// The folder and name are joined directly, so path must end with a directory
			// separator.
			string fullpath = path + uniqueFilename;

			try
			{
				// A missing file, or a name that leads outside path, writes nothing and leaves the
				// response as it was.
				if (IsInFolder(path, fullpath) && File.Exists(fullpath))
				{
					FileInfo loFile = new FileInfo(fullpath);
						
					response.Clear();
					response.ClearHeaders();
					// With buffering off, the file is streamed as it is written; Content-Length
					// comes from the file size on disk.
					response.Buffer = false;
					response.AppendHeader("Content-Disposition",
						"attachment;filename="+
						HttpUtility.UrlEncode(System.Text.Encoding.UTF8.GetBytes(uniqueFilename)));
					response.AppendHeader("Content-Length", loFile.Length.ToString());
					response.ContentType = "application/octet-stream";

					response.WriteFile(fullpath);
					response.Flush();
					response.End();
				}
			}
			catch(System.Threading.ThreadAbortException)
			{
				//response.End() 結束請求時拋出, 不是錯誤
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".DownloadToClient:" + e.Message);
			}
		}

		/// <summary>
		/// Every failure, including a malformed path, is swallowed, so callers get no signal if the
		/// file remains.
		/// </summary>
		public static void DeletePhysicalFile(string path, string uniqueFileName)
		{	
			string fullpath = path + uniqueFileName;

			try
			{
				if (IsInFolder(path, fullpath) && File.Exists(fullpath))
				{
					FileInfo loFile = new FileInfo(fullpath);

					loFile.Delete();
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Appending "_" makes GetDirectoryName return path itself: "C:\files\" becomes
		/// "C:\files\_" and gives "C:\files"; "C:\files\12_a.pdf" gives "C:\files" too and matches,
		/// while "C:\files\..\x.pdf" gives "C:\" and does not.
		/// </summary>
		private static bool IsInFolder(string path, string fullpath)
		{
			string folder = Path.GetDirectoryName(Path.GetFullPath(path + "_"));
			string fileFolder = Path.GetDirectoryName(Path.GetFullPath(fullpath));
			return string.Equals(folder, fileFolder, StringComparison.OrdinalIgnoreCase);
		}

		//Store Files to path
		public static void UploadFiles(
			System.Web.HttpFileCollection files,
			string path,
			string refNo)
		{
			// Only the empty string is rejected.
			if (refNo == "")
			{
				throw new Exception("RefNo. can not be empty for upload files.");
			}

			//先刪除對應的附加檔案
			DeleteByRefNo(refNo);

			// One connection serves every row saved below and is closed in finally; the old
			// attachments have already been deleted on separate connections, so they stay gone
			// even if a later file fails.
			CDAL	loDAL = new CDAL();
			try
			{
				for (int i=0; i<files.Count; i++)
				{
					System.Web.HttpPostedFile userFile = files[i];

					//非空檔才上傳
					if (userFile.InputStream.Length <= 0)
						continue;

					// Keeps only the last path segment of the client file name, so "C:\docs\a.pdf"
					// becomes "a.pdf".
					String fileName = System.IO.Path.GetFileName(userFile.FileName);
					String fileType = userFile.ContentType;

					//Get the size in bytes of the file.
					decimal fileLength = Convert.ToDecimal(userFile.ContentLength);

					// The sequence prefix keeps equal client names apart: if GetSeqNo returns
					// "1001", "a.pdf" is stored as "1001_a.pdf".
					String newFileName = CUtility.GetSeqNo("ATTACHMENT_SEQNO") + "_" + fileName;

					//create dir if not exists
					DirectoryInfo remoteDir = new DirectoryInfo(path);
					// The folder is created on the first non-empty file if it is missing.
					if (!remoteDir.Exists)
					{
						remoteDir.Create();
					}

					//儲存附件至主機
					userFile.SaveAs(path + newFileName);

					//儲存附件資訊至資料表
					CPubAttachment obj = new CPubAttachment();
					obj.RefNo = refNo;
					obj.ServerPath = path;
					obj.UniqueFileName = newFileName;
					obj.OriginalFileName = fileName;
					obj.FileLength = fileLength;
					obj.FileType = fileType;
					obj.CreateTime = DateTime.Now;
					// RowID is 0 and IsNewAdded is true on this object, so Save inserts it with
					// NEW.
					obj.Save(loDAL);
				}
			}
			catch(Exception e)
			{
				throw new Exception(ClassName + ".UploadFiles:" + e.Message);
			}
			finally
			{
				loDAL.CloseConn();
			}
		}

		/// <summary>
		/// Fields not set here keep the language defaults: FileLength and RowID 0, CreateTime
		/// DateTime.MinValue, CreateBy and CallerLanguage null.
		/// </summary>
		private void SetDefaultValue()
		{
			//obj status
			m_IsNewAdded = true;
			m_IsDeleted = false;

			m_RefNo = "";
			m_ServerPath = "";
			m_OriginalFileName = "";
			m_UniqueFileName = "";
			m_FileType = "";
			m_FileType = "";
		}
		
		/// <summary>
		/// Marks the object as stored and not deleted, then trims the string columns, so " a.pdf "
		/// becomes "a.pdf". A DBNull becomes an empty string or 0, and a null CreateTime becomes
		/// DateTime.MinValue through Convert.ToDateTime.
		/// </summary>
		public void DataFromSource(IDataReader pdr)
		{
			//obj status
			m_IsNewAdded = false;
			m_IsDeleted = false;

			m_RefNo = pdr["RefNo"] == System.DBNull.Value ? String.Empty : pdr["RefNo"].ToString().Trim();
			m_ServerPath = pdr["ServerPath"] == System.DBNull.Value ? String.Empty : pdr["ServerPath"].ToString().Trim();
			m_OriginalFileName = pdr["OriginalFileName"] == System.DBNull.Value ? String.Empty : pdr["OriginalFileName"].ToString().Trim();
			m_UniqueFileName = pdr["UniqueFileName"] == System.DBNull.Value ? String.Empty : pdr["UniqueFileName"].ToString().Trim();
			m_FileLength = Convert.ToInt32(pdr["FileLength"] == System.DBNull.Value ? 0 : pdr["FileLength"]);
			m_FileType = pdr["FileType"] == System.DBNull.Value ? String.Empty : pdr["FileType"].ToString().Trim();
			m_CreateBy = pdr["CreateBy"] == System.DBNull.Value ? String.Empty : pdr["CreateBy"].ToString().Trim();
			m_CreateTime = Convert.ToDateTime(pdr["CreateTime"] == System.DBNull.Value ? null : pdr["CreateTime"]);
			m_RowID = Convert.ToInt32(pdr["RowID"] == System.DBNull.Value ? 0 : pdr["RowID"]);
		}
	}
}
