/*
 * Holds one row of the BRequestType table, a request type with its descriptions, URL, note, edit
 * stamp and enabled flag, plus an optional collection of option entities. The constructor yields a
 * new row, DataFromSource yields an existing one, and IsDeleted marks the row for removal. Save
 * chooses delete or new/edit, runs a stored procedure for that action, and then saves each
 * attached option through the same DAL, so the parent and its options share one connection. Copy
 * is shallow, so the copy and the original share one options collection.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using PelbeRiaDal;

namespace SystemBase
{
	[Serializable]
	public class CBRequestTypeEntity
	{
		//Table Structure: 
		//ReqCode		varchar	=20
		//ReqCDesc		nvarchar	=40
		//ReqEDesc		nvarchar	=80
		//ReqUrl		nvarchar	=80
		//Note		nvarchar	=50
		//LastEditBy		varchar	=20
		//LastEditDt		smalldatetime	=4
		//RowID		int	=10
		//Enabled		bit	=1

		public static readonly String ClassName = "CBRequestTypeEntity";

		private string m_ReqCode;
		
		private string m_ReqCDesc;
		
		private string m_ReqEDesc;
		
		private string m_ReqUrl;
		
		private string m_Note;
		
		private string m_LastEditBy;
		
		private DateTime m_LastEditDt;
		
		private int m_RowID;
		
		private bool m_Enabled;
		
		/// <summary>
		/// Stays null unless a caller attaches options, and while it is null Save skips the option
		/// step.
		/// </summary>
		private CBReqOptions m_BReqOptions = null;
		






		
		private bool m_IsNewAdded = false;


		private bool m_IsDeleted = false;


		private int m_AddedOrderNo = 0;

		
		private string m_CallerLanguage;





		public string ReqCode
		{
			get
			{
				return m_ReqCode;
			}
			set
			{
				
				m_ReqCode = value;
			}
		}
		

		public string ReqCDesc
		{
			get
			{
				return m_ReqCDesc;
			}
			set
			{
				
				m_ReqCDesc = value;
			}
		}
		

		public string ReqEDesc
		{
			get
			{
				return m_ReqEDesc;
			}
			set
			{
				
				m_ReqEDesc = value;
			}
		}
		

		public string ReqUrl
		{
			get
			{
				return m_ReqUrl;
			}
			set
			{
				
				m_ReqUrl = value;
			}
		}
		

		public string Note
		{
			get
			{
				return m_Note;
			}
			set
			{
				
				m_Note = value;
			}
		}
		

		public string LastEditBy
		{
			get
			{
				return m_LastEditBy;
			}
			set
			{
				
				m_LastEditBy = value;
			}
		}
		

		public DateTime LastEditDt
		{
			get
			{
				return m_LastEditDt;
			}
			set
			{
				
				m_LastEditDt = value;
			}
		}
		

		public int RowID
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
		

		public bool Enabled
		{
			get
			{
				return m_Enabled;
			}
			set
			{
				
				m_Enabled = value;
			}
		}
		


		public CBReqOptions BReqOptions
		{
			get
			{
				return m_BReqOptions;
			}
			set
			{
				m_BReqOptions = value;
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



		public CBRequestTypeEntity()
		{
			SetDefaultValue();
		}


		public CBRequestTypeEntity Copy()
		{
			CBRequestTypeEntity lobjEntity = new CBRequestTypeEntity();
			lobjEntity.ReqCode = m_ReqCode;
			lobjEntity.ReqCDesc = m_ReqCDesc;
			lobjEntity.ReqEDesc = m_ReqEDesc;
			lobjEntity.ReqUrl = m_ReqUrl;
			lobjEntity.Note = m_Note;
			lobjEntity.LastEditBy = m_LastEditBy;
			lobjEntity.LastEditDt = m_LastEditDt;
			lobjEntity.RowID = m_RowID;
			lobjEntity.BReqOptions = m_BReqOptions;
			lobjEntity.IsNewAdded = m_IsNewAdded;
			lobjEntity.IsDeleted = m_IsDeleted;
			lobjEntity.AddedOrderNo = m_AddedOrderNo;
			lobjEntity.Enabled = m_Enabled;
			lobjEntity.CallerLanguage = m_CallerLanguage;
			return lobjEntity;
		}


		/// <summary>
		/// The flags are handled as follows: new plus deleted returns true with no database work,
		/// new inserts, deleted deletes, and otherwise the row is edited. For edit and delete, the
		/// key that must be nonempty is ReqCode, not the integer RowID.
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
			
			if (lstrAction != "NEW")
			{
				if (m_ReqCode.Length == 0)
				{
					throw(new Exception(ClassName + ".Save:ReqCode can not be empty."));
				}
			}


			CDAL lobjDAL;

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
				if (lstrAction == "DELETE")
				{
					lobjDAL.CmdType = CmdType.StoredProcedure;


					lobjDAL.ExecNonQuery("BRequestTypeSelDel_sp",
						"'zh-tw'", "'DELETE'", CUtility.Quote(m_ReqCode));				
				}
				else
				{

					lobjDAL.CmdType = CmdType.StoredProcedure;

					// New and edit share one stored procedure, and the action string passed to it
					// says which to do. ReqCDesc, ReqEDesc, Note and LastEditBy get an N prefix;
					// ReqCode, ReqUrl and the date do not.
					lobjDAL.ExecNonQuery("BRequestTypeNewEdt_sp",
						"'zh-tw'", lstrAction, CUtility.ToSQL(m_ReqCode, "STRING"), 
						"N" + CUtility.ToSQL(m_ReqCDesc, "STRING"), 
						"N" + CUtility.ToSQL(m_ReqEDesc, "STRING"), 
						CUtility.ToSQL(m_ReqUrl, "STRING"), 
						"N" + CUtility.ToSQL(m_Note, "STRING"), 
						"N" + CUtility.ToSQL(m_LastEditBy, "STRING"), 
						CUtility.ToSQL(m_LastEditDt, "DATE"), 
						m_RowID, 
						CUtility.BoolToInt(m_Enabled));
				
				}



				// Options are saved after the parent row on the same DAL, and this runs for every
				// action, including delete. An exception from any option reaches the catch below
				// and is rewrapped with this class's name.
				if (m_BReqOptions != null)
				{
					foreach (CBReqOption lobjOption in BReqOptions)
					{
						lobjOption.Save(lobjDAL);  
					}
				}

				


				if (poDAL == null)
				{
					lobjDAL.CloseConn();
				}

				return true;
			}

			catch (Exception err)
			{
				// The locally created DAL is closed on failure as well. Only the message of the
				// original exception is carried into the new one.
				if (poDAL == null)
				{
					lobjDAL.CloseConn();
				}

				throw(new Exception(ClassName + ".Save:" + err.Message));
			}
		}




		/// <summary>
		/// New request types start enabled. LastEditDt and RowID keep their type defaults of
		/// DateTime.MinValue and 0.
		/// </summary>
		private void SetDefaultValue()
		{
			m_IsNewAdded = true;
			m_IsDeleted = false;
			
			m_ReqCode = "";
			m_ReqCDesc = "";
			m_ReqEDesc = "";
			m_ReqUrl = "";
			m_Note = "";
			m_LastEditBy = "";
			m_Enabled = true;
		}


		/// <summary>
		/// A NULL RowID becomes 0 and a NULL LastEditDt becomes DateTime.MinValue. A NULL Enabled
		/// becomes false, since Convert.ToBoolean(0) is false, whereas a newly constructed entity
		/// defaults to enabled.
		/// </summary>
		public void DataFromSource(IDataReader pdr)
		{
			m_IsNewAdded = false;
			m_IsDeleted = false;
			
			
			m_ReqCode = (pdr["ReqCode"] == System.DBNull.Value) ? String.Empty : pdr["ReqCode"].ToString().Trim();
			
			m_ReqCDesc = (pdr["ReqCDesc"] == System.DBNull.Value) ? String.Empty : pdr["ReqCDesc"].ToString().Trim();
			
			m_ReqEDesc = (pdr["ReqEDesc"] == System.DBNull.Value) ? String.Empty : pdr["ReqEDesc"].ToString().Trim();
			
			m_ReqUrl = (pdr["ReqUrl"] == System.DBNull.Value) ? String.Empty : pdr["ReqUrl"].ToString().Trim();
			
			m_Note = (pdr["Note"] == System.DBNull.Value) ? String.Empty : pdr["Note"].ToString().Trim();
			
			m_LastEditBy = (pdr["LastEditBy"] == System.DBNull.Value) ? String.Empty : pdr["LastEditBy"].ToString().Trim();
			
			m_LastEditDt = Convert.ToDateTime(pdr["LastEditDt"] == System.DBNull.Value ? null : pdr["LastEditDt"]);
			
			m_RowID = Convert.ToInt32((pdr["RowID"] == System.DBNull.Value) ? 0 : pdr["RowID"]);
			
			m_Enabled = Convert.ToBoolean(pdr["Enabled"] == System.DBNull.Value? 0 : pdr["Enabled"]);
			
		}
	}
}
