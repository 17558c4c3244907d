/*
 * Holds one option item's column values plus two flags, IsNewAdded and IsDeleted, which decide
 * what Save sends to the database. A new instance starts as new and not deleted. DataFromSource
 * fills it from a reader row and marks it as existing, and CBReqOptionItems assigns AddedOrderNo
 * when the item is added. Save maps the flag pair to no action, NEW, EDIT or DELETE. Copy
 * duplicates all seventeen fields, flags included, into a fresh base-class instance.
 */
using System;
using PelbeRiaDal;
namespace SystemBase
{	[Serializable]
	public class CBReqOptionItemEntity
	{	public static readonly string ClassName = "CBReqOptionItemEntity";
		private int m_OptionID;
		private string m_ItemCode;
		private string m_ItemCDesc;
		private string m_ItemEDesc;
		private string m_Note;
		/// <summary>
		/// Kept as a string. DataFromSource substitutes "0" when the column is null.
		/// </summary>
		private string m_OrderBy;
		private string m_LastEditBy;
		/// <summary>
		/// DateTime.MinValue until loaded, and a null column also loads as MinValue.
		/// </summary>
		private DateTime m_LastEditDt;
		private int m_RowID;
		private string m_TypeCode;
		/// <summary>
		/// Filled from the ReqDesc column, not from a column named TypeDesc.
		/// </summary>
		private string m_TypeDesc;
		private string m_OptionCode;
		private string m_OptionDesc;
		/// <summary>
		///  Extra property - used to determine a new added row
		/// </summary>
		private bool m_IsNewAdded;
		/// <summary>
		/// Save sends DELETE for this only when the item is not also new.
		/// </summary>
		private bool m_IsDeleted;
		/// <summary>
		/// Zero until CBReqOptionItems.Add or Insert stamps it. FindByOrder searches on it.
		/// </summary>
		private int m_AddedOrderNo;
		private string m_CallerLanguage;
	
		#region Public Property
		public int OptionID
		{	get { return m_OptionID; }
			set { m_OptionID = value; }
		}
		public string ItemCode
		{	get { return m_ItemCode; }
			set { m_ItemCode = value; }
		}
		public string ItemCDesc
		{	get { return m_ItemCDesc; }
			set { m_ItemCDesc = value; }
		}
		public string ItemEDesc
		{	get { return m_ItemEDesc; }
			set { m_ItemEDesc = value; }
		}
		public string Note
		{	get { return m_Note; }
			set { m_Note = value; }
		}
		public string OrderBy
		{	get { return m_OrderBy; }
			set { m_OrderBy = value; }
		}
		public string LastEditBy
		{	get { return m_LastEditBy; }
			set { m_LastEditBy = value; }
		}
		public DateTime LastEditDt
		{	get { return m_LastEditDt; }
			set { m_LastEditDt = value; }
		}
		public int RowID
		{	get { return m_RowID; }
			set { m_RowID = value; }
		}
		public string TypeCode
		{	get { return m_TypeCode; }
			set { m_TypeCode = value; }
		}
		public string TypeDesc
		{	get { return m_TypeDesc; }
			set { m_TypeDesc = value; }
		}
		public string OptionCode
		{	get { return m_OptionCode; }
			set { m_OptionCode = value; }
		}
		public string OptionDesc
		{	get { return m_OptionDesc; }
			set { m_OptionDesc = value; }
		}
		public bool IsNewAdded
		{	get { return m_IsNewAdded; }
			set { m_IsNewAdded = value; }
		}
		public bool IsDeleted
		{	get { return m_IsDeleted; }
			set { m_IsDeleted = value; }
		}
		public int AddedOrderNo
		{	get { return m_AddedOrderNo; }
			set { m_AddedOrderNo = value; }
		}

		public string CallerLanguage
		{	get { return m_CallerLanguage; }
			set { m_CallerLanguage = value; }
		}
		#endregion
		#region "Constructor"
		public CBReqOptionItemEntity()
		{	SetDefaultValue();
		}
		#endregion

		/// <summary>
		///  Copy() - copy the value of this object to a new object with same value
		/// </summary>

		public CBReqOptionItemEntity Copy()
		{	CBReqOptionItemEntity pObj = new CBReqOptionItemEntity();
			// The result is a CBReqOptionItemEntity even when Copy is called on a CBReqOptionItem.
			// Flags and AddedOrderNo carry over, so a copy of a loaded row still saves as EDIT.
			pObj.OptionID = m_OptionID;
			pObj.ItemCode = m_ItemCode;
			pObj.ItemCDesc = m_ItemCDesc;
			pObj.ItemEDesc = m_ItemEDesc;
			pObj.Note = m_Note;
			pObj.OrderBy = m_OrderBy;
			pObj.LastEditBy = m_LastEditBy;
			pObj.LastEditDt = m_LastEditDt;
			pObj.RowID = m_RowID;
			pObj.TypeCode=m_TypeCode;
			pObj.TypeDesc=m_TypeDesc;
			pObj.OptionCode=m_OptionCode;
			pObj.OptionDesc=m_OptionDesc;
			pObj.IsNewAdded = m_IsNewAdded;
			pObj.IsDeleted = m_IsDeleted;
			pObj.AddedOrderNo = m_AddedOrderNo;
			pObj.CallerLanguage = m_CallerLanguage;
			return pObj;
		}
	
		/// <summary>
		///  Save - save the CBReqOptionItem info; If the IsNewAdded=true, use the Insert Stored Procedure.
		/// </summary>

		public bool Save(CDAL poDAL)
		{	string sSaveMode = "";
			CDAL oDAL;
			// Flag pair to mode: new and deleted returns true with no database call; new only
			// gives NEW; deleted only gives DELETE; neither gives EDIT.
			if(IsNewAdded)
			{	if(IsDeleted)
					return true;
				sSaveMode  = "NEW";//<--IsNew=True,IsDeleted=False			
			}
			else
			{	if(IsDeleted)
					sSaveMode="DELETE";//<---IsNew=False,IsDeleted=True	
				else
					sSaveMode="EDIT";//<---IsNew=False,IsDeleted=False	
			}	
			// EDIT and DELETE need a nonzero OptionID, while NEW is allowed with 0. For example, a
			// loaded row whose OptionID column was null holds 0, so Save throws before any
			// connection is opened.
			if(sSaveMode!="NEW")
			{	if(m_OptionID==0)
				{	throw new Exception(ClassName+".Save:"+"OptionID can not be empty.");
				}
			}

			// A passed CDAL is reused and left open. A CDAL created here is closed on both the
			// success path and the error path.
			if(poDAL==null)
			{	oDAL = new CDAL();
			}
			else
			{	oDAL = poDAL;
			}
			
			try
			{	if(sSaveMode=="DELETE")
				{	oDAL.CmdType = CmdType.StoredProcedure;
					// DELETE goes to the select/delete procedure and is keyed on option ID and
					// item code, not on RowID.
					oDAL.ExecNonQuery("BReqOptionItemSelDel_sp","'zh-tw'", 
					"'DELETE'",
					m_OptionID, CUtility.Quote(m_ItemCode));
				}
				else
				{
					oDAL.CmdType = CmdType.StoredProcedure;
					// NEW and EDIT share BReqOptionItemNewEdt_sp, with the mode as the third
					// argument. ItemCDesc, Note and OrderBy get an N prefix before their ToSQL
					// text; ItemCode, ItemEDesc and LastEditBy do not.
					oDAL.ExecNonQuery("BReqOptionItemNewEdt_sp","'zh-tw'", 
					sSaveMode,
					m_OptionID,
					CUtility.ToSQL(m_ItemCode, "STRING"),
					"N"+CUtility.ToSQL(m_ItemCDesc, "STRING"),
					CUtility.ToSQL(m_ItemEDesc, "STRING"),
					"N"+CUtility.ToSQL(m_Note, "STRING"),
					"N"+CUtility.ToSQL(m_OrderBy, "STRING"),
					CUtility.ToSQL(m_LastEditBy, "STRING"),
					CUtility.ToSQL(m_LastEditDt, "DATE"),
					m_RowID );				
				}
				
				if(poDAL==null)
				{	oDAL.CloseConn();
				}
				return true;
			}
			catch(Exception ex)
			{	if(poDAL==null)
				{	oDAL.CloseConn();
				}
				throw new Exception(ClassName + ".Save:" + ex.Message);		
			}
		}
		#region "SetDefaultValue()"
		/// <summary>
		/// Sets the flags to new and not deleted, and sets five strings to empty. OrderBy,
		/// TypeCode, TypeDesc, OptionCode, OptionDesc and CallerLanguage stay null, the numbers
		/// stay 0 and LastEditDt stays MinValue.
		/// </summary>
		private void SetDefaultValue()
		{
			m_IsNewAdded=true;
			m_IsDeleted=false;
			m_ItemCode="";
			m_ItemCDesc="";
			m_ItemEDesc="";
			m_Note="";
			m_LastEditBy="";
		}
		#endregion
		/// <summary>
		/// Marks the item as existing and not deleted, then reads thirteen columns by name and
		/// trims the text. Nulls become 0 for numbers, empty for text, "0" for OrderBy and MinValue
		/// for LastEditDt.
		/// </summary>
		public void DataFromSource(System.Data.IDataReader pdr)
		{	IsNewAdded = false;
			IsDeleted = false;
			
				m_OptionID = Convert.ToInt32((pdr["OptionID"]==System.DBNull.Value) ? 0 : pdr["OptionID"]);
				m_ItemCode = (pdr["ItemCode"]==System.DBNull.Value) ? string.Empty : pdr["ItemCode"].ToString().Trim();
				m_ItemCDesc = (pdr["ItemCDesc"]==System.DBNull.Value) ? string.Empty : pdr["ItemCDesc"].ToString().Trim();
				m_ItemEDesc = (pdr["ItemEDesc"]==System.DBNull.Value) ? string.Empty : pdr["ItemEDesc"].ToString().Trim();
				m_Note = (pdr["Note"]==System.DBNull.Value) ? string.Empty : pdr["Note"].ToString().Trim();
				m_OrderBy = (pdr["OrderBy"]==System.DBNull.Value) ? "0" : pdr["OrderBy"].ToString().Trim();
				m_LastEditBy = (pdr["LastEditBy"]==System.DBNull.Value) ? string.Empty : pdr["LastEditBy"].ToString().Trim();
				// Convert.ToDateTime(null) returns DateTime.MinValue, which is how a null column
				// loads.
				m_LastEditDt = Convert.ToDateTime((pdr["LastEditDt"]==System.DBNull.Value) ? null : pdr["LastEditDt"]);
				m_RowID = Convert.ToInt32((pdr["RowID"]==System.DBNull.Value) ? 0 : pdr["RowID"]);
				m_TypeCode = (pdr["TypeCode"]==System.DBNull.Value) ? string.Empty : pdr["TypeCode"].ToString().Trim();
				m_TypeDesc = (pdr["ReqDesc"]==System.DBNull.Value) ? string.Empty : pdr["ReqDesc"].ToString().Trim();
				m_OptionCode = (pdr["OptionCode"]==System.DBNull.Value) ? string.Empty : pdr["OptionCode"].ToString().Trim();
				m_OptionDesc = (pdr["OptionDesc"]==System.DBNull.Value) ? string.Empty : pdr["OptionDesc"].ToString().Trim();
		}
	}
}
