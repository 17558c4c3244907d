/*
 * Holds one role-to-user link row plus in-memory new and deleted flags, and sends it to the
 * database through CDAL stored procedure calls. A fresh instance counts as new and DataFromSource
 * marks it as loaded. Save turns the two flags into a NEW, EDIT or DELETE call, or skips a row
 * that was added and then deleted. Save uses a caller's CDAL without closing it, or opens and
 * closes its own when given null.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PelbeRiaDal;
namespace SystemBase
{
	#region CPubRoleUserEntity
	
	/// <summary>
	/// Represent the role user relationship.
	/// </summary>
	[Serializable]
	public class CPubRoleUserEntity
	{
		/// <summary>Class name.</summary>
		public static readonly string ClassName = "CPubRoleUserEntity";
		#region MemmberVariables
		/// <summary>
		/// Together with m_UserID this is the key sent to the select/delete procedure. Save refuses
		/// EDIT and DELETE when it is empty.
		/// </summary>
		private string m_RoleID;
		private string m_UserID;
		private string m_LUpBy;
		private System.DateTime m_LUpDt;
		private string m_RowGuid;

		/// <summary>
		/// Set to true by the constructor and cleared by DataFromSource, it decides whether Save
		/// sends NEW.
		/// </summary>
		private bool m_IsNewAdded;
		private bool m_IsDeleted;
		private int m_AddedOrderNo;
		private string m_CallerLanguage;
		#endregion
		#region property
		/// <summary>
		/// Identity 
		/// </summary>
		public string RoleID
		{
			get
			{
				return m_RoleID;
			}
			set
			{
				m_RoleID = value;
			}
		}
		public string UserID
		{
			get
			{
				return m_UserID;
			}
			set
			{
				m_UserID = value;
			}
		}
		public string LUpBy
		{
			get
			{
				return m_LUpBy;
			}
			set
			{
				m_LUpBy = value;
			}
		}
		public System.DateTime LUpDt
		{
			get
			{
				return m_LUpDt;
			}
			set
			{
				m_LUpDt = value;
			}
		}
		public string RowGuid
		{
			get
			{
				return m_RowGuid;
			}
			set
			{
				m_RowGuid = value;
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
			get{return m_CallerLanguage;}
			set{m_CallerLanguage = value;}
		}

		#endregion

		public CPubRoleUserEntity()
		{
			SetDefaultValue();
		}
		/// <summary>
		/// Deep copy this object.
		/// </summary>
		/// <returns>The deep copy of the object.</returns>
		public CPubRoleUserEntity Copy()
		{
			// Every copied member is a string, bool, int or DateTime.
			CPubRoleUserEntity objTemp = new CPubRoleUserEntity();
			objTemp.RoleID = m_RoleID;
			objTemp.UserID = m_UserID;
			objTemp.LUpBy = m_LUpBy;
			objTemp.LUpDt = m_LUpDt;
			objTemp.RowGuid = m_RowGuid;
			objTemp.IsNewAdded = m_IsNewAdded;
			objTemp.IsDeleted = m_IsDeleted;
			objTemp.AddedOrderNo = m_AddedOrderNo;
			objTemp.CallerLanguage = m_CallerLanguage;
			return objTemp;
		}
		/// <summary>
		/// Save the record.
		/// </summary>
		/// <param name="poDAL">The DAL object.</param>
		/// <returns>true if save successfully,otherwise false.</returns>
		public bool Save(CDAL poDAL)
		{
			string lsActionType = "";

			// New and deleted returns true without any database call. New sends NEW, loaded and
			// deleted sends DELETE, and loaded alone sends EDIT.
			if (IsNewAdded)
			{
				if (IsDeleted)
					return true;
				lsActionType = "NEW";

			}
			else
			{
				if (IsDeleted)
					lsActionType = "DELETE";
				else
					lsActionType = "EDIT";

			}
			#region checking... for EDIT and DELETE
			// Throws before a connection is opened. Only RoleID is checked; UserID is not.
			if(lsActionType!="NEW")
			{
				if(m_RoleID.Length==0)
				{
					throw new Exception(ClassName+".Save:RoleID can not be empty.");
				}
			}
			#endregion
			CDAL loDAL;
			if(poDAL==null)
			{
				loDAL = new CDAL();
			}
			else
			{
				loDAL = poDAL;
			}
			try
			{
				if(lsActionType=="DELETE")
				{
					loDAL.CmdType = CmdType.StoredProcedure;
					// Delete sends only the two key values to the select/delete procedure.
					loDAL.ExecNonQuery("PubRoleUserSelDel_sp"
						,"'zh-tw'",
						"'DELETE'"
						,CUtility.Quote(m_RoleID)
						,CUtility.Quote(m_UserID)
						);
				}
				else
				{
					loDAL.CmdType = CmdType.StoredProcedure;
					// The argument order must match the procedure's parameters. NEW and EDIT share
					// this procedure and are told apart by lsActionType.
					loDAL.ExecNonQuery("PubRoleUserNewEdt_sp"
						,"'zh-tw'",
						lsActionType,
						CUtility.ToSQL(m_RoleID,"STRING"),
						CUtility.ToSQL(m_UserID,"STRING"),
						CUtility.ToSQL(m_LUpBy,"STRING"),
						CUtility.ToSQL(m_LUpDt,"DATE"),
						CUtility.ToSQL(m_RowGuid,"STRING")
						);
				}
				if(poDAL==null)
				{
					loDAL.CloseConn();
				}
				return true;
			}
			catch(Exception e)
			{
				if(poDAL==null)
				{
					loDAL.CloseConn();
				}
				throw new Exception(ClassName + ".Save:" +  e.Message);
			}
		}
		/// <summary>
		/// m_LUpDt is not set here, so it stays DateTime.MinValue until loaded or assigned.
		/// </summary>
		private void SetDefaultValue()
		{
			m_IsNewAdded = true;
			m_IsDeleted = false;

			m_RoleID = "";
			m_UserID = "";
			m_LUpBy = "";

			m_RowGuid = "";
		}
		#region DataFromSource
		/// <summary>
		/// NULL text columns become empty strings and other text is trimmed.
		/// </summary>
		public void DataFromSource(IDataReader pdr)
		{			
			m_IsNewAdded = false;
			m_IsDeleted = false;
			m_RoleID = (pdr["RoleID"] == DBNull.Value)?string.Empty:pdr["RoleID"].ToString().Trim();
			m_UserID = (pdr["UserID"] == DBNull.Value)?string.Empty:pdr["UserID"].ToString().Trim();
			m_LUpBy = (pdr["LUpBy"] == DBNull.Value)?string.Empty:pdr["LUpBy"].ToString().Trim();
			// Convert.ToDateTime(null) returns DateTime.MinValue, so a NULL LUpDt loads as that
			// value.
			m_LUpDt = Convert.ToDateTime(pdr["LUpDt"] == DBNull.Value ? null : pdr["LUpDt"]);
			m_RowGuid = (pdr["RowGuid"] == DBNull.Value)?string.Empty:pdr["RowGuid"].ToString().Trim();
		}
		#endregion
	}
	#endregion
} // End of namespace
