/*
 * Maps rows of a menu table to objects and back, using one stored procedure for reads, counts and
 * deletes and another for inserts and edits, all called through CDAL. CPubMenuEntity holds one
 * row, its child action list and the flags IsNewAdded and IsDeleted, which Save turns into an
 * insert, an update, a delete or no database work at all. CPubMenu adds static loaders that open
 * their own connection, run one mode of PubMenuSelDel_sp, fill one object per row through
 * DataFromSource, and close the reader before the connection. CPubMenus is the typed list those
 * loaders return, and CPubMenusEnumerator gives foreach typed items over it. Save and Delete join
 * a caller's transaction when given a CDAL; otherwise they open, commit or roll back, and close
 * their own.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using PelbeRiaDal;

namespace SystemBase
{

	/// <summary>
	/// One menu row plus its action details and the save-state flags that Save reads to choose its
	/// branch.
	/// </summary>
	[Serializable]
	public class CPubMenuEntity 
	{
		#region protected variable
		private string m_AppCode;
		private string m_Caption;
		private string m_CaptionTW;
		private string m_FunctionCode;
		private string m_Superior;
		private bool m_HasSubitem;
		private int m_NodeLevel;
		private int m_OrderNo;
		private bool m_Visible;
		private bool m_Enabled;
		private string m_TargetUrl;
		private bool m_NewWindow;
		private bool m_RequirePermission;
		private string m_Note;
		private string m_LUpBy;
		private DateTime m_LUpDt;
		private string m_RowGuid;
		/// <summary>
		/// Stays null until LoadPubMenuAction or a caller sets it; while null, Save writes no
		/// detail rows.
		/// </summary>
		private CPubMenuActions m_PubMenuActions =null;
		/// <summary>
		/// Set to true by SetDefaultValue and to false by DataFromSource; together with m_IsDeleted
		/// it decides what Save does.
		/// </summary>
		private bool m_IsNewAdded;
		private bool m_IsDeleted;
		private int m_AddedOrderNo;
		private string m_CallerLanguage;
		#endregion

		#region property
		public string AppCode
		{
			set
			{
				m_AppCode = value;
			}
			get
			{
				return m_AppCode;
			}
		}

		public string Caption
		{
			set
			{
				m_Caption = value;
			}
			get
			{
				return m_Caption;
			}
		}

		public string CaptionTW
		{
			set
			{
				m_CaptionTW = value;
			}
			get
			{
				return m_CaptionTW;
			}
		}

		public string FunctionCode
		{
			set
			{
				m_FunctionCode = value;
			}
			get
			{
				return m_FunctionCode;
			}
		}

		public string Superior
		{
			set
			{
				m_Superior = value;
			}
			get
			{
				return m_Superior;
			}
		}

		public bool HasSubitem
		{
			set
			{
				m_HasSubitem = value;
			}
			get
			{
				return m_HasSubitem;
			}
		}

		public int NodeLevel
		{
			set
			{
				m_NodeLevel = value;
			}
			get
			{
				return m_NodeLevel;
			}
		}

		public int OrderNo
		{
			set
			{
				m_OrderNo = value;
			}
			get
			{
				return m_OrderNo;
			}
		}

		public bool Visible
		{
			set
			{
				m_Visible = value;
			}
			get
			{
				return m_Visible;
			}
		}

		public bool Enabled
		{
			set
			{
				m_Enabled = value;
			}
			get
			{
				return m_Enabled;
			}
		}

		public string TargetUrl
		{
			set
			{
				m_TargetUrl = value;
			}
			get
			{
				return m_TargetUrl;
			}
		}

		public bool NewWindow
		{
			set
			{
				m_NewWindow = value;
			}
			get
			{
				return m_NewWindow;
			}
		}

		public bool RequirePermission
		{
			set
			{
				m_RequirePermission = value;
			}
			get
			{
				return m_RequirePermission;
			}
		}

		public string Note
		{
			set
			{
				m_Note = value;
			}
			get
			{
				return m_Note;
			}
		}

		public string LUpBy
		{
			set
			{
				m_LUpBy = value;
			}
			get
			{
				return m_LUpBy;
			}
		}

		public DateTime LUpDt
		{
			set
			{
				m_LUpDt = value;
			}
			get
			{
				return m_LUpDt;
			}
		}

		public string RowGuid
		{
			set
			{
				m_RowGuid = value;
			}
			get
			{
				return m_RowGuid;
			}
		}


		public CPubMenuActions PubMenuActions
		{
			set
			{
				m_PubMenuActions = value;
			}
			get
			{
				return m_PubMenuActions;
			}
		}

		public bool IsNewAdded
		{
			set
			{
				m_IsNewAdded = value;
			}
			get
			{
				return m_IsNewAdded;
			}
		}

		public bool IsDeleted
		{
			set
			{
				m_IsDeleted = value;
			}
			get
			{
				return m_IsDeleted;
			}
		}

		public int AddedOrderNo
		{
			set
			{
				m_AddedOrderNo = value;
			}
			get
			{
				return m_AddedOrderNo;
			}
		}

		public string CallerLanguage
		{
			set
			{
				m_CallerLanguage = value;
			}
			get
			{
				return m_CallerLanguage;
			}
		}

		#endregion

		#region static variable
		/// <summary>
		/// Used as the prefix of error messages. CPubMenu declares its own ClassName, but Save
		/// lives in this class, so a failed Save on a CPubMenu still reports
		/// "CPubMenuEntity.Save:".
		/// </summary>
		public static readonly string ClassName = "CPubMenuEntity";
		#endregion

		#region constructor
		public CPubMenuEntity()
		{
			SetDefaultValue();
		}
		#endregion
		#region public method

		/// <summary>
		/// Copies field by field into a fresh entity. PubMenuActions is a reference assignment, so
		/// the copy and the original share one action collection. The flags are copied as well, so
		/// the copy takes the same Save branch as the original.
		/// </summary>
		public CPubMenuEntity Copy()
		{
			CPubMenuEntity obj = new CPubMenuEntity();
			
			obj.AppCode = m_AppCode;
			obj.Caption = m_Caption;
			obj.CaptionTW = m_CaptionTW;
			obj.FunctionCode = m_FunctionCode;
			obj.Superior = m_Superior;
			obj.HasSubitem = m_HasSubitem;
			obj.NodeLevel = m_NodeLevel;
			obj.OrderNo = m_OrderNo;
			obj.Visible = m_Visible;
			obj.Enabled = m_Enabled;
			obj.TargetUrl = m_TargetUrl;
			obj.NewWindow = m_NewWindow;
			obj.RequirePermission = m_RequirePermission;
			obj.Note = m_Note;
			obj.LUpBy = m_LUpBy;
			obj.LUpDt = m_LUpDt;
			obj.RowGuid = m_RowGuid;
			obj.PubMenuActions = m_PubMenuActions;
			obj.IsNewAdded = m_IsNewAdded;
			obj.IsDeleted = m_IsDeleted;
			obj.AddedOrderNo = m_AddedOrderNo;
			obj.CallerLanguage = m_CallerLanguage;

			return obj;
		}


		/// <summary>
		/// Writes this row and then its actions, returning true on success and throwing on failure.
		/// </summary>
		public bool Save(CDAL poDAL)
		{
			string strSaveType = "";
			CDAL idalCurr;

			// New and deleted returns true with no database call; new gives NEW; loaded and
			// deleted gives DELETE; loaded gives EDIT.
			if (IsNewAdded == true)
			{
				if(IsDeleted == true)
					return true;
				else
					strSaveType = "NEW";
			}
			else
			{
				if(IsDeleted == true)
					strSaveType = "DELETE";
				else
					strSaveType = "EDIT";
			}
			// EDIT and DELETE locate the row by FunctionCode, so it must be non-empty; NEW accepts
			// an empty code.
			if (strSaveType != "NEW")
			{
				if (m_FunctionCode.Length == 0)
				{
					throw new Exception(ClassName + ".Save:FunctionCode can not be empty.");
				}
				
			}
			
			// With no CDAL passed in, this method owns the connection and transaction; a passed
			// CDAL is left for the caller to commit and close.
			if (poDAL == null)
			{
				//open a connection and trans
				idalCurr = new CDAL();
				idalCurr.BeginTrans();
			}
			else
			{
				idalCurr = poDAL;
			}

			try
			{
				//start update or delete
				if (strSaveType == "DELETE")
				{
					//delete form the table
					idalCurr.CmdType = CmdType.StoredProcedure;
					idalCurr.ExecNonQuery("PubMenuSelDel_sp"
						, "'zh-tw'"
						, "'DELETE'"
						, CUtility.Quote(m_FunctionCode));

					idalCurr.ExecNonQuery("PubMenuActionSelDel_sp"
						, "'zh-tw'"
						, "'DELETE_DETAIL'"
						, CUtility.Quote(m_FunctionCode));
				}
				else
				{
					idalCurr.CmdType = CmdType.StoredProcedure;
					// Arguments are positional, so their order must match the procedure's
					// parameters. The text fields get an N prefix so that, taken as a T-SQL string
					// literal, they are read as Unicode.
					idalCurr.ExecNonQuery("PubMenuNewEdt_sp"
						, "'zh-tw'"
						, strSaveType
						,CUtility.ToSQL(m_AppCode,"STRING")
						,"N" + CUtility.ToSQL(m_Caption,"STRING")
						,"N" + CUtility.ToSQL(m_CaptionTW,"STRING")
						,CUtility.ToSQL(m_FunctionCode,"STRING")
						,CUtility.ToSQL(m_Superior,"STRING")
						,CUtility.BoolToInt(m_HasSubitem)
						,m_NodeLevel
						,m_OrderNo
						,CUtility.BoolToInt(m_Visible)
						,CUtility.BoolToInt(m_Enabled)
						,CUtility.ToSQL(m_TargetUrl,"STRING")
						,CUtility.BoolToInt(m_NewWindow)
						,CUtility.BoolToInt(m_RequirePermission)
						,"N" + CUtility.ToSQL(m_Note,"STRING")
						,CUtility.ToSQL(m_LUpBy,"STRING")
						,CUtility.ToSQL(m_LUpDt,"DATE")
						,CUtility.ToSQL(m_RowGuid,"STRING"));
				}


				//now, save detail
				if (m_PubMenuActions != null)
				{
					
					// Runs after every branch, DELETE included, and passes the same CDAL so each
					// action joins this transaction.
					foreach (CPubMenuAction mapItem in PubMenuActions)
					{
						mapItem.Save( idalCurr );
					}
				}
				
				
				// Only a transaction opened here is committed and closed.
				if (poDAL == null)
				{
					//no any transaction be made
					//commit it
					idalCurr.CommitTrans();
					idalCurr.CloseConn();
				}
				return true;
			}
			catch (Exception ex)
			{
				// Rolls back only a transaction owned here, then rethrows with the class prefix,
				// e.g. "CPubMenuEntity.Save:" followed by the inner message.
				if (poDAL == null)
				{
					//no any transaction be made
					//roll back it
					idalCurr.RollbackTrans();
					idalCurr.CloseConn();
				}
				//throw the error out
				throw new Exception(ClassName + ".Save:" + ex.Message);
			}
		}

		#endregion
		
		#region private method
		/// <summary>
		/// Marks the object as new so that its first Save inserts. Strings become empty rather than
		/// null, which keeps the FunctionCode length check from failing on a null; numbers, flags
		/// and LUpDt keep their CLR defaults.
		/// </summary>
		private void SetDefaultValue()
		{
			m_IsNewAdded = true;
			m_IsDeleted = false;
			
			m_AppCode = "";
			m_Caption = "";
			m_CaptionTW = "";
			m_FunctionCode = "";
			m_Superior = "";
			m_TargetUrl = "";
			m_Note = "";
			m_LUpBy = "";
			m_RowGuid = "";
		}

		/// <summary>
		/// Fills the fields from the reader's current row and marks the object as loaded, so a
		/// later Save updates or deletes. Every column named below must be in the result set.
		/// DBNull becomes empty, false or 0, and strings are trimmed.
		/// </summary>
		public void DataFromSource(IDataReader pdr)
		{
			m_IsNewAdded = false;
			m_IsDeleted = false;
			
			m_AppCode =(pdr["AppCode"]==System.DBNull.Value)?String.Empty:pdr["AppCode"].ToString().Trim();
			m_Caption =(pdr["Caption"]==System.DBNull.Value)?String.Empty:pdr["Caption"].ToString().Trim();
			m_CaptionTW =(pdr["CaptionTW"]==System.DBNull.Value)?String.Empty:pdr["CaptionTW"].ToString().Trim();
			m_FunctionCode =(pdr["FunctionCode"]==System.DBNull.Value)?String.Empty:pdr["FunctionCode"].ToString().Trim();
			m_Superior =(pdr["Superior"]==System.DBNull.Value)?String.Empty:pdr["Superior"].ToString().Trim();

			m_HasSubitem =(pdr["HasSubitem"]==System.DBNull.Value)?false:Convert.ToBoolean(pdr["HasSubitem"]);
			m_NodeLevel =(pdr["NodeLevel"]==System.DBNull.Value)?0:Convert.ToInt32(pdr["NodeLevel"]);
			m_OrderNo =(pdr["OrderNo"]==System.DBNull.Value)?0:Convert.ToInt32(pdr["OrderNo"]);
			m_Visible =(pdr["Visible"]==System.DBNull.Value)?false:Convert.ToBoolean(pdr["Visible"]);
			m_Enabled =(pdr["Enabled"]==System.DBNull.Value)?false:Convert.ToBoolean(pdr["Enabled"]);

			m_TargetUrl =(pdr["TargetUrl"]==System.DBNull.Value)?String.Empty:pdr["TargetUrl"].ToString().Trim();
			m_NewWindow =(pdr["NewWindow"]==System.DBNull.Value)?false:Convert.ToBoolean(pdr["NewWindow"]);
			m_RequirePermission =(pdr["RequirePermission"]==System.DBNull.Value)?false:Convert.ToBoolean(pdr["RequirePermission"]);
			m_Note =(pdr["Note"]==System.DBNull.Value)?String.Empty:pdr["Note"].ToString().Trim();
			m_LUpBy =(pdr["LUpBy"]==System.DBNull.Value)?String.Empty:pdr["LUpBy"].ToString().Trim();
			// Convert.ToDateTime(null) gives DateTime.MinValue, so a null date is read back as
			// MinValue.
			m_LUpDt =(pdr["LUpDt"]==System.DBNull.Value)?Convert.ToDateTime(null):Convert.ToDateTime(pdr["LUpDt"]);
			m_RowGuid =(pdr["RowGuid"]==System.DBNull.Value)?String.Empty:pdr["RowGuid"].ToString().Trim();
			


		}

		#endregion

	}

	/// <summary>
	/// Adds loaders and deletes for menu rows to the entity; most loaders are static and return a
	/// CPubMenus.
	/// </summary>
	[Serializable]
	public class CPubMenu:CPubMenuEntity
	{
		#region static variable
		public static readonly string ClassName = "CPubMenu";
		#endregion

		#region constructor
		public CPubMenu():base()
		{
			
		}
		#endregion

		#region public static method
		/// <summary>
		/// Runs the COUNT mode and returns its integer; the connection is closed in finally whether
		/// or not the call fails.
		/// </summary>
		public static int GetCount()
		{
			int nCount = 0;
			
			CDAL idalCurr = null;
			
			try
			{
				idalCurr = new CDAL();
				idalCurr.CmdType = CmdType.StoredProcedure;
				nCount = idalCurr.ExecInt("PubMenuSelDel_sp"
					, "'zh-tw'"
					, "'COUNT'");

			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".GetCount:Error occurred.-->"+ ex.Message);
			}
			finally
			{
				idalCurr.CloseConn();
			}

			return nCount;
		}


		/// <summary>
		/// Returns the EXISTS mode's boolean for one FunctionCode; no object is loaded.
		/// </summary>
		public static bool Exists(string psFunctionCode)
		{
			bool bRtn = false;
			
			CDAL idalCurr = null;
			
			try
			{
				idalCurr = new CDAL();
				idalCurr.CmdType = CmdType.StoredProcedure;
				bRtn = idalCurr.ExecBoolean("PubMenuSelDel_sp"
					, "'zh-tw'"
					, "'EXISTS'"
					, CUtility.Quote(psFunctionCode));

			}
			catch(Exception ex)
			{
				throw new Exception(ClassName + ".Exists:Error occurred.-->"+ ex.Message);
			}
			finally
			{
				idalCurr.CloseConn();
			}

			return bRtn;
		}

		/// <summary>
		/// Fills this instance from the ONE mode. It returns false when no row comes back, and the
		/// fields then keep their earlier values.
		/// </summary>
		public bool Load(string psFunctionCode)
		{
			IDataReader idrCurr = null;
			CDAL idalCurr = null;
			
			bool	bRtn = false;
		
			try
			{
				idalCurr = new CDAL();
				idalCurr.CmdType = CmdType.StoredProcedure;
				idrCurr = idalCurr.ExecReader("PubMenuSelDel_sp"
						, "'zh-tw'"
						, "'ONE'"
						, CUtility.Quote(psFunctionCode));


				// Only the first row is read; any further rows are ignored.
				if (idrCurr.Read())
				{
					DataFromSource(idrCurr);
					bRtn = true;
				}
				else
				{
					bRtn = false;
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ClassName + ".Load:Error occurred.-->"+ ex.Message);
			}
			finally
			{
				if (idrCurr != null)
				{
					if (!idrCurr.IsClosed) idrCurr.Close();
					idrCurr.Dispose();
				}
				
				idalCurr.CloseConn();
			}

			return bRtn;
		}


		/// <summary>
		/// Passes the page index and size straight to the PAGE mode, which decides how rows are
		/// split. With no rows it returns an empty collection, not null.
		/// </summary>
		public static CPubMenus LoadPage(int pnPageIndex, int pnPageSize)
		{
			CPubMenu obj;
			CPubMenus objs = null;
			IDataReader idrCurr = null;
			CDAL idalCurr = null;
			try
			{
				objs = new CPubMenus();
				idalCurr = new CDAL();
				idalCurr.CmdType = CmdType.StoredProcedure;
				idrCurr = idalCurr.ExecReader("PubMenuSelDel_sp"
						, "'zh-tw'"
						, "'PAGE'"
						, pnPageIndex
						, pnPageSize);

				while (idrCurr.Read())
				{
					obj = new CPubMenu();
					obj.DataFromSource(idrCurr);
					objs.Add(obj);
					obj = null;
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ClassName + ".LoadPage:" + ex.Message);
			}
			finally
			{
				if (idrCurr != null)
				{
					if (!idrCurr.IsClosed) idrCurr.Close();
					idrCurr.Dispose();
				}
						
				idalCurr.CloseConn();
			}
		
			return objs;
		}

		/// <summary>
		/// Runs the caller's text as a plain command. Its result set must carry every column
		/// DataFromSource reads, or the first row fails.
		/// </summary>
		public static CPubMenus LoadBySql(string psSql)
		{
			CPubMenu obj;
			CPubMenus objs = null;
			IDataReader idrCurr = null;
			CDAL idalCurr = null;
			try
			{
				objs = new CPubMenus();
				idalCurr = new CDAL();
				idalCurr.CmdType = CmdType.Text;
				idrCurr = idalCurr.ExecReader(psSql);

				while (idrCurr.Read())
				{
					obj = new CPubMenu();
					obj.DataFromSource(idrCurr);
					objs.Add(obj);
					obj = null;
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ClassName + ".LoadBySql:" + ex.Message);
			}
			finally
			{
				if (idrCurr != null)
				{
					if (!idrCurr.IsClosed) idrCurr.Close();
					idrCurr.Dispose();
				}
				
				idalCurr.CloseConn();
			}
		
			return objs;
		}

		/// <summary>
		/// Same read loop as LoadPage, over the ALL mode; each item comes back marked as loaded.
		/// </summary>
		public static CPubMenus LoadAll()
		{
			CPubMenu obj;
			CPubMenus objs = null;
			IDataReader idrCurr = null;
			CDAL idalCurr = null;
			try
			{
				objs = new CPubMenus();
				idalCurr = new CDAL();
				idalCurr.CmdType = CmdType.StoredProcedure;
				idrCurr = idalCurr.ExecReader("PubMenuSelDel_sp"
						, "'zh-tw'"
						, "'ALL'");

				while (idrCurr.Read())
				{
					obj = new CPubMenu();
					obj.DataFromSource(idrCurr);
					objs.Add(obj);
					obj = null;
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ClassName + ".LoadAll:" + ex.Message);
			}
			finally
			{
				if (idrCurr != null)
				{
					if (!idrCurr.IsClosed) idrCurr.Close();
					idrCurr.Dispose();
				}
						
				idalCurr.CloseConn();
			}
		
			return objs;
		}

		/// <summary>
		/// Same read loop over the ALL_ENABLE mode.
		/// </summary>
		public static CPubMenus LoadAllEnable()
		{
			CPubMenu obj;
			CPubMenus objs = null;
			IDataReader idrCurr = null;
			CDAL idalCurr = null;
			try
			{
				objs = new CPubMenus();
				idalCurr = new CDAL();
				idalCurr.CmdType = CmdType.StoredProcedure;
				idrCurr = idalCurr.ExecReader("PubMenuSelDel_sp"
						, "'zh-tw'"
						, "'ALL_ENABLE'");

				while (idrCurr.Read())
				{
					obj = new CPubMenu();
					obj.DataFromSource(idrCurr);
					objs.Add(obj);
					obj = null;
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ClassName + ".LoadAllEnable:" + ex.Message);
			}
			finally
			{
				if (idrCurr != null)
				{
					if (!idrCurr.IsClosed) idrCurr.Close();
					idrCurr.Dispose();
				}
						
				idalCurr.CloseConn();
			}
		
			return objs;
		}

		/// <summary>
		/// Same read loop over the ALL_HAS_PERM mode, with the user code passed quoted.
		/// </summary>
		public static CPubMenus LoadAllHasPerm(string psUserCode)
		{
			CPubMenu obj;
			CPubMenus objs = null;
			IDataReader idrCurr = null;
			CDAL idalCurr = null;
			try
			{
				objs = new CPubMenus();
				idalCurr = new CDAL();
				idalCurr.CmdType = CmdType.StoredProcedure;
				idrCurr = idalCurr.ExecReader("PubMenuSelDel_sp"
						, "'zh-tw'"
						, "'ALL_HAS_PERM'"
						, CUtility.Quote(psUserCode)
					);

				while (idrCurr.Read())
				{
					obj = new CPubMenu();
					obj.DataFromSource(idrCurr);
					objs.Add(obj);
					obj = null;
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ClassName + ".LoadAllHasPerm:" + ex.Message);
			}
			finally
			{
				if (idrCurr != null)
				{
					if (!idrCurr.IsClosed) idrCurr.Close();
					idrCurr.Dispose();
				}
						
				idalCurr.CloseConn();
			}
		
			return objs;
		}

		/// <summary>
		/// Filters an in-memory list by exact, case-sensitive Superior match and returns the same
		/// object references, not copies. Passing "" returns the top-level items, which includes
		/// rows whose Superior was DBNull.
		/// </summary>
		public static CPubMenus GetChildMenus(ref CPubMenus poMenus, string psFunctionCode)
		{
			CPubMenus objs = new CPubMenus();

			foreach(CPubMenu objMenu in poMenus)
			{
				if(objMenu.Superior == psFunctionCode)
				{
					objs.Add(objMenu);
				}
			}

			return objs;
		}
		#endregion

		#region public method

		/// <summary>
		/// Replaces PubMenuActions with whatever LoadDetail returns and always reports true.
		/// </summary>
		public bool LoadPubMenuAction(string psFunctionCode)
		{
			CPubMenuActions objs = null;

			objs = CPubMenuAction.LoadDetail(psFunctionCode);

			PubMenuActions = objs;

			return true;
		}


		/// <summary>
		/// Same read loop over the WHERE mode, with userItem passed quoted.
		/// </summary>
		public static CPubMenus LoadByItem(string userItem)
		{
			CPubMenu obj;
			CPubMenus objs = null;
			IDataReader idrCurr = null;
			CDAL idalCurr = null;
			try
			{
				objs = new CPubMenus();
				idalCurr = new CDAL();
				idalCurr.CmdType = CmdType.StoredProcedure;
				idrCurr = idalCurr.ExecReader("PubMenuSelDel_sp"
					, "'zh-tw'"
					, "'WHERE'"
					, CUtility.Quote(userItem));


				while (idrCurr.Read())
				{
					obj = new CPubMenu();
					obj.DataFromSource(idrCurr);
					objs.Add(obj);
					obj = null;
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ClassName + ".LoadAllHasPerm:" + ex.Message);
			}
			finally
			{
				if (idrCurr != null)
				{
					if (!idrCurr.IsClosed) idrCurr.Close();
					idrCurr.Dispose();
				}

				idalCurr.CloseConn();
			}

			return objs;
		}

		/// <summary>
		/// Deletes the action details first and then the menu row, returning the DELETE mode's
		/// boolean. Connection and transaction ownership follow the same rule as Save.
		/// </summary>
		public static bool Delete(CDAL poDAL, string psFunctionCode)
		{
			bool bRtn = true;

			CDAL idalCurr;

			if (poDAL == null)
			{
				idalCurr = new CDAL();
				idalCurr.BeginTrans();
			}
			else
			{
				idalCurr = poDAL;
			}

			try
			{
			
				// Load opens its own connection, so this lookup runs outside idalCurr's
				// transaction. When no row is found the details are skipped, but the menu delete
				// below still runs.
				CPubMenu objMenu = new CPubMenu();
				if(objMenu.Load(psFunctionCode))
				{
					string strSuperFuncCode = objMenu.FunctionCode;

					CPubMenuAction.DeleteDetail(idalCurr,strSuperFuncCode);
				}

				// Runs after DeleteDetail so that detail rows are removed before their menu row.
				idalCurr.CmdType = CmdType.StoredProcedure;
				bRtn = idalCurr.ExecBoolean("PubMenuSelDel_sp"
					, "'zh-tw'"
					, "'DELETE'"
					, CUtility.Quote(psFunctionCode));

				if(poDAL == null)
				{
					idalCurr.CommitTrans();
				}

			}
			catch(Exception ex)
			{
				if(poDAL == null)
				{
					idalCurr.RollbackTrans();
				}
				throw new Exception(ClassName + ".Delete:Error occurred.-->"+ ex.Message);
			}
			finally
			{
				if(poDAL == null)
				{
					idalCurr.CloseConn();
				}
			}

			return bRtn;
		}
		#endregion

	}



	/// <summary>
	/// Typed list of CPubMenu over CollectionBase; it stores references, so items added from
	/// another list are shared with that list.
	/// </summary>
	[Serializable]
	public class CPubMenus:CollectionBase
	{
		/// <summary>
		/// Starts at 1 and is exposed read-only through NextAddedOrder.
		/// </summary>
		private int m_NextAddedOrderNo = 1;
		public int NextAddedOrder
		{
			get
			{
				return m_NextAddedOrderNo;
			}
		}

		public CPubMenus()
		{
		}
		public CPubMenus(CPubMenus objs)
		{
			AddRange(objs);
		}

		public CPubMenus(CPubMenu[] arrObj)
		{
			AddRange(arrObj);
		}

		/// <summary>
		/// Read-only indexer; it throws ArgumentOutOfRangeException outside 0 to Count-1.
		/// </summary>
		public CPubMenu this[int index]          
		{			
			get{ return (CPubMenu)List[index]; }                           
		}


		public bool Contains(CPubMenu obj)
		{
			return List.Contains(obj);
		}

		public int IndexOf(CPubMenu obj)
		{
			return List.IndexOf(obj);
		}

		public int Add(CPubMenu obj)
		{
			
			return List.Add(obj);
		}
		
		public void AddRange(CPubMenus objs)
		{
			for (int i=0; i<objs.Count; i++)	
			{
				CPubMenu obj = (CPubMenu)objs.List[i];
				Add(obj);
				
			}
		}
		
		public void AddRange(CPubMenu[] arrObj)
		{
			for (int i=0; i<arrObj.Length; i++)	
			{
				CPubMenu obj = arrObj[i];
				Add(obj);
			}
		}

		public void Insert(int index, CPubMenu obj)
		{
			List.Insert(index, obj);
		}
		
		public void Remove(CPubMenu obj)
		{
			List.Remove(obj);
		}
		
		public void CopyTo(CPubMenu[] arrObj, int index)
		{
			List.CopyTo(arrObj, index);
		}

		/// <summary>
		/// Linear scan that returns the first item whose FunctionCode matches exactly, or null when
		/// none matches.
		/// </summary>
		public CPubMenu Find(string psFunctionCode)
		{
			CPubMenu objRtn = null;
			
			for (int i=0; i< Count; i++)	
			{
				if(((CPubMenu)List[i]).FunctionCode == psFunctionCode)
				{
					objRtn = (CPubMenu)List[i];
					break;
				}
			}

			return objRtn;
		}
		
		/// <summary>
		/// Hides CollectionBase.GetEnumerator so that foreach over this type yields CPubMenu
		/// directly.
		/// </summary>
		public new CPubMenusEnumerator GetEnumerator()
		{
			return new CPubMenusEnumerator(this);
		}
	}

	/// <summary>
	/// Wraps the list's own enumerator and casts each item to CPubMenu; a non-CPubMenu item would
	/// throw InvalidCastException from Current.
	/// </summary>
	public class CPubMenusEnumerator: System.Collections.IEnumerator
	{
		private System.Collections.IEnumerator _enumerator;
		private System.Collections.IEnumerable _temp;
		
		public CPubMenusEnumerator(CPubMenus mappings)
		{
			// The cast to IEnumerable calls CollectionBase's enumerator rather than the hiding
			// GetEnumerator, which would build another CPubMenusEnumerator and recurse without
			// end.
			_temp = ((System.Collections.IEnumerable)(mappings));
			_enumerator = _temp.GetEnumerator();
		}
		
		public CPubMenu Current
		{
			get
			{
				return ((CPubMenu)(_enumerator.Current));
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

}
