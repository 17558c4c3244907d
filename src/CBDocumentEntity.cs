/*
 * Holds one row of the BDocument table, a stored file with its bytes and metadata, and writes that
 * row back to the database. An instance starts as a new row from the constructor, or is filled
 * from a data reader by DataFromSource, which marks it as an existing row. Callers then change
 * fields or set IsDeleted. Save reads the IsNewAdded and IsDeleted flags to choose insert, update,
 * delete or nothing, and it can run on a caller's CDAL so that several saves share one connection.
 * Copy makes a shallow duplicate that keeps the flags.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using PelbeRiaDal;

namespace SystemBase
{
	[Serializable]
	public class CBDocumentEntity
	{
		//Table Structure: 
		//ReqNO		varchar	=50
		//FileName		nvarchar	=255
		//FileType		varchar	=20
		//FileLength		int	=9
		//FileContent		image	=16
		//ExpandName		varchar	=10
		//CreateBy		varchar	=20
		//CreateDt		smalldatetime	=4
		//RowID		varchar	=50

		public static readonly String ClassName = "CBDocumentEntity";

		private  string m_ReqNO;
		
		private string m_FileName;
		
		private string m_FileType;
		
		private int m_FileLength;
		
		private byte[] m_FileContent;
		
		private string m_ExpandName;
		
		private string m_CreateBy;
		
		private DateTime m_CreateDt;
		
		private string m_RowID;
		

		
		/// <summary>
		/// The initializer says false, but the constructor sets it to true, and only DataFromSource
		/// clears it. An entity is therefore treated as an existing row only after it has been
		/// loaded or after a caller sets this flag.
		/// </summary>
		private bool m_IsNewAdded = false;


		private bool m_IsDeleted = false;


		private int m_AddedOrderNo = 0;

		
		private string m_CallerLanguage;





		public string ReqNO
		{
			get
			{
				return m_ReqNO;
			}
			set
			{
				
				m_ReqNO = value;
			}
		}
		

		public string FileName
		{
			get
			{
				return m_FileName;
			}
			set
			{
				
				m_FileName = value;
			}
		}
		

		public string FileType
		{
			get
			{
				return m_FileType;
			}
			set
			{
				
				m_FileType = value;
			}
		}
		

		public int FileLength
		{
			get
			{
				return m_FileLength;
			}
			set
			{
				
				m_FileLength = value;
			}
		}
		

		public byte[] FileContent
		{
			get
			{
				return m_FileContent;
			}
			set
			{
				
				m_FileContent = value;
			}
		}
		

		public string ExpandName
		{
			get
			{
				return m_ExpandName;
			}
			set
			{
				
				m_ExpandName = value;
			}
		}
		

		public string CreateBy
		{
			get
			{
				return m_CreateBy;
			}
			set
			{
				
				m_CreateBy = value;
			}
		}
		

		public DateTime CreateDt
		{
			get
			{
				return m_CreateDt;
			}
			set
			{
				
				m_CreateDt = value;
			}
		}
		

		public string RowID
		{
			get
			{
				return m_RowID;
			}
			set
			{
				
				m_RowID = value;
			}
		}
		


		public bool IsNewAdded
		{
			get
			{
				return m_IsNewAdded;
			}
			set
			{
				m_IsNewAdded = value;
			}
		}


		public bool IsDeleted
		{
			get
			{
				return m_IsDeleted;
			}
			set
			{
				m_IsDeleted = value;
			}
		}


		public int AddedOrderNo
		{
			get
			{
				return m_AddedOrderNo;
			}
			set
			{
				m_AddedOrderNo = value;
			}
		}


		public string CallerLanguage
		{
			get
			{
				return m_CallerLanguage;
			}
			set
			{
				m_CallerLanguage = value;
			}
		}

		

		public CBDocumentEntity()
		{
			SetDefaultValue();
		}


		/// <summary>
		/// Fills a fresh entity through the property setters, so every default from the constructor
		/// is overwritten, including IsNewAdded and IsDeleted.
		/// </summary>
		public CBDocumentEntity Copy()
		{
			CBDocumentEntity lobjEntity = new CBDocumentEntity();
			lobjEntity.ReqNO = m_ReqNO;
			lobjEntity.FileName = m_FileName;
			lobjEntity.FileType = m_FileType;
			lobjEntity.FileLength = m_FileLength;
			// Only the array reference is copied, so the copy and the original share the same file
			// bytes.
			lobjEntity.FileContent = m_FileContent;
			lobjEntity.ExpandName = m_ExpandName;
			lobjEntity.CreateBy = m_CreateBy;
			lobjEntity.CreateDt = m_CreateDt;
			lobjEntity.RowID = m_RowID;
			lobjEntity.IsNewAdded = m_IsNewAdded;
			lobjEntity.IsDeleted = m_IsDeleted;
			lobjEntity.AddedOrderNo = m_AddedOrderNo;
			lobjEntity.CallerLanguage = m_CallerLanguage;
			return lobjEntity;
		}


		/// <summary>
		/// The two flags decide the action: new and deleted does nothing and returns true, new
		/// alone inserts, deleted alone deletes, and neither updates. For example, a row loaded by
		/// DataFromSource and then marked IsDeleted goes to DELETE. Every path that does not throw
		/// returns true.
		/// </summary>
		public bool Save(CDAL poDAL)
		{
			string lstrAction;

			if (IsNewAdded)
			{
				if (this.IsDeleted)
					return true;   // it's a new line in grid but be deleted

				lstrAction = "NEW";
			}
			else
			{
				if (this.IsDeleted)
					lstrAction = "DELETE";
				else
					lstrAction = "EDIT";
			}
			
			// Update and delete find the row by RowID, so they need a nonempty value. A new row
			// may still reach the insert with an empty RowID.
			if (lstrAction != "NEW")
			{
				if (m_RowID.Length == 0)
				{
					throw(new Exception(ClassName + ".Save:RowID can not be empty."));
				}
			}


			CDAL lobjDAL;

			// Without a passed-in DAL, a private one is created here and closed at the end. A DAL
			// passed in is left open for the caller, who owns its connection.
			if (poDAL == null)
			{
				lobjDAL = new CDAL();
			}
			else
			{
				lobjDAL = poDAL;
			}

			try
			{
				// Deletion goes through a stored procedure keyed by RowID, not through the
				// parameterized command below.
				if (lstrAction == "DELETE")
				{
					lobjDAL.CmdType = CmdType.StoredProcedure;


					lobjDAL.ExecNonQuery("BDocumentSelDel_sp",
						"'zh-tw'", "'DELETE'", CUtility.Quote(m_RowID));				
				}
				else
				{

					// Insert and update share one parameterized command on the DAL's connection,
					// which must be a SqlConnection for the cast to succeed. Parameter types and
					// sizes follow the table structure listed at the top of the class.
					SqlCommand lcmd = new SqlCommand();
					lcmd.Connection = (SqlConnection)lobjDAL.Connection;
					lcmd.CommandType = CommandType.Text;


					lcmd.Parameters.Add("@ReqNO", SqlDbType.VarChar, 50);


					lcmd.Parameters.Add("@FileName", SqlDbType.NVarChar, 255);


					lcmd.Parameters.Add("@FileType", SqlDbType.VarChar, 20);


					lcmd.Parameters.Add("@FileLength", SqlDbType.Int);


					lcmd.Parameters.Add("@FileContent", SqlDbType.Image);


					lcmd.Parameters.Add("@ExpandName", SqlDbType.VarChar, 10);


					lcmd.Parameters.Add("@CreateBy", SqlDbType.VarChar, 20);


					lcmd.Parameters.Add("@CreateDt", SqlDbType.SmallDateTime);


					lcmd.Parameters.Add("@RowID", SqlDbType.VarChar, 50);




					lcmd.Parameters["@ReqNO"].Value = m_ReqNO;
					lcmd.Parameters["@FileName"].Value = m_FileName;
					lcmd.Parameters["@FileType"].Value = m_FileType;
					lcmd.Parameters["@FileLength"].Value = m_FileLength;
					lcmd.Parameters["@FileContent"].Value = m_FileContent;
					lcmd.Parameters["@ExpandName"].Value = m_ExpandName;
					lcmd.Parameters["@CreateBy"].Value = m_CreateBy;
					lcmd.Parameters["@CreateDt"].Value = m_CreateDt;
					lcmd.Parameters["@RowID"].Value = m_RowID;

					if (lstrAction == "NEW")
					{
						lcmd.CommandText = " insert into BDocument(ReqNO,[FileName],FileType,FileLength,FileContent,ExpandName,CreateBy,CreateDt,RowID) " +

							" values(@ReqNO,@FileName,@FileType,@FileLength,@FileContent,@ExpandName,@CreateBy,@CreateDt,@RowID)";
					}
					else if (lstrAction == "EDIT")
					{
						// RowID appears only in the WHERE clause, so an edit never changes the
						// row's key.
						lcmd.CommandText = " Update BDocument set ReqNO=@ReqNO,[FileName]=@FileName,FileType=@FileType,FileLength=@FileLength,FileContent=@FileContent, " +

							" ExpandName=@ExpandName,CreateBy=@CreateBy,CreateDt=@CreateDt " +

							" Where RowID=@RowID ";
					}

					lcmd.ExecuteNonQuery();
				
				}


				if (poDAL == null)
				{
					lobjDAL.CloseConn();
				}

				return true;
			}

			catch (Exception err)
			{
				// The locally created DAL is closed on failure too. The error is then rethrown
				// with the class and method name as a prefix, keeping only the original message
				// and not the original exception object.
				if (poDAL == null)
				{
					lobjDAL.CloseConn();
				}

				throw(new Exception(ClassName + ".Save:" + err.Message));
			}
		}




		/// <summary>
		/// Marks the entity as a new, undeleted row and sets the text fields to empty strings.
		/// FileLength, FileContent, CreateDt and RowID keep their type defaults: 0, null,
		/// DateTime.MinValue and null.
		/// </summary>
		private void SetDefaultValue()
		{
			m_IsNewAdded = true;
			m_IsDeleted = false;
			
			m_ReqNO = "";
			m_FileName = "";
			m_FileType = "";
			m_ExpandName = "";
			m_CreateBy = "";
		}


		/// <summary>
		/// Loads the reader's current row and marks the entity as existing. NULL text columns
		/// become empty strings and most are trimmed, but ExpandName is kept as read. A NULL
		/// FileLength becomes 0 and a NULL FileContent becomes null.
		/// </summary>
		public void DataFromSource(IDataReader pdr)
		{
			m_IsNewAdded = false;
			m_IsDeleted = false;
			
			
			m_ReqNO = (pdr["ReqNO"] == System.DBNull.Value) ? String.Empty : pdr["ReqNO"].ToString().Trim();
			
			m_FileName = (pdr["FileName"] == System.DBNull.Value) ? String.Empty : pdr["FileName"].ToString().Trim();
			
			m_FileType = (pdr["FileType"] == System.DBNull.Value) ? String.Empty : pdr["FileType"].ToString().Trim();
			
			m_FileLength = (pdr["FileLength"] == System.DBNull.Value) ? 0 : Convert.ToInt32(pdr["FileLength"].ToString());
			
			m_FileContent = pdr["FileContent"] == System.DBNull.Value ? null : (byte[])pdr["FileContent"];
			
			m_ExpandName = (pdr["ExpandName"] == System.DBNull.Value) ? String.Empty : pdr["ExpandName"].ToString();
			
			m_CreateBy = (pdr["CreateBy"] == System.DBNull.Value) ? String.Empty : pdr["CreateBy"].ToString().Trim();
			
			// A NULL CreateDt reaches Convert.ToDateTime as null, which yields DateTime.MinValue.
			m_CreateDt = Convert.ToDateTime(pdr["CreateDt"] == System.DBNull.Value ? null : pdr["CreateDt"]);
			
			m_RowID = (pdr["RowID"] == System.DBNull.Value) ? String.Empty : pdr["RowID"].ToString().Trim();
			
		}
	}
}
