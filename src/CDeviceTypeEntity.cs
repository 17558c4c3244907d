/*
 * Holds one device type record in memory and writes it back through stored procedures. A new
 * instance starts flagged as newly added with empty strings, while DataFromSource fills it from a
 * reader row and clears that flag. The IsNewAdded and IsDeleted flags together decide whether Save
 * inserts, edits, deletes or does nothing. Copy builds a second object with every field carried
 * over, flags and AddedOrderNo included. Save either works on a CDAL handed in by the caller or
 * opens its own, and it closes only a connection it opened itself.
 */
using System;
using System.Data;
using PelbeRiaDal;

namespace SystemBase
{
	/// <summary>
	/// DeviceType Entity.
	/// </summary>
	[Serializable]
	public class CDeviceTypeEntity 
	{
		//定義Exception Name
		public static readonly string ClassName="CDeviceTypeEntity";

		#region private member

		private int m_DeviceTypeID;
		private string m_DeviceTypeCName;
		private string m_DeviceTypeEName;
		private string m_DeviceCode;
		private string m_CreateUser;
		private DateTime m_CreateDate;
		private bool m_Enabled;
		private bool m_IsGaugeM;
		private bool m_IsListM;
		private bool m_IsControlM;
        /// <summary>
        /// Set equal to DeviceTypeID by DataFromSource and sent as the last argument of the
        /// NEW/EDIT procedure call.
        /// </summary>
        private int m_NewCode;
		/// <summary>
		/// True from construction until DataFromSource runs; together with m_IsDeleted it picks the
		/// Save mode.
		/// </summary>
		private bool m_IsNewAdded;
		private bool m_IsDeleted;
		private int m_AddedOrderNo;
        /// <summary>
        /// Save does not send this value; both of its procedure calls pass the literal 'zh-tw'
        /// instead.
        /// </summary>
        private string m_CallerLanguage;

		#endregion

		#region public property
		
		public int DeviceTypeID
		{
			set{ m_DeviceTypeID = value;}
			get{return m_DeviceTypeID; }
		}

		public string DeviceTypeCName
		{
			set{ m_DeviceTypeCName = value;}
			get{return m_DeviceTypeCName; }
		}

		public string DeviceTypeEName
		{
			set{ m_DeviceTypeEName = value;}
			get{return m_DeviceTypeEName; }
		}

		public string DeviceCode
		{
			set{ m_DeviceCode = value;}
			get{return m_DeviceCode; }
		}

		public string CreateUser
		{
			set{ m_CreateUser = value;}
			get{return m_CreateUser; }
		}

		public DateTime CreateDate
		{
			set{ m_CreateDate = value;}
			get{return m_CreateDate; }
		}

		public bool Enabled
		{
			set{ m_Enabled = value;}
			get{return m_Enabled; }
		}

		public bool IsGaugeM
		{
			set{ m_IsGaugeM = value;}
			get{return m_IsGaugeM; }
		}

		public bool IsListM
		{
			set{ m_IsListM = value;}
			get{return m_IsListM; }
		}

		public bool IsControlM
		{
			set{ m_IsControlM = value;}
			get{return m_IsControlM; }
		}

		public int NewCode
		{
			set{ m_NewCode = value;}
			get{return m_NewCode; }
		}

		public bool IsNewAdded
		{
			set{ m_IsNewAdded = value;}
			get{return m_IsNewAdded; }
		}

		public bool IsDeleted
		{
			set{ m_IsDeleted = value;}
			get{return m_IsDeleted; }
		}

		public int AddedOrderNo
		{
			set{ m_AddedOrderNo = value;}
			get{return m_AddedOrderNo; }
		}

        public string CallerLanguage
        {
            set { m_CallerLanguage = value; }
            get { return m_CallerLanguage; }
        }

        #endregion

		#region construct & destruct	
		public CDeviceTypeEntity()
		{
			// A fresh object is a NEW candidate with DeviceTypeID 0, so Save throws until a
			// non-zero id is assigned.
			SetDefaultValue();	
		}

		#endregion

		#region public method
		/// <summary>
		/// Copy.
		/// </summary>
		public CDeviceTypeEntity Copy()
		{
			// The copy goes through the public setters, so every constructor default is
			// overwritten by the source's value, including IsNewAdded and IsDeleted.
			CDeviceTypeEntity obj = new CDeviceTypeEntity();
			obj.DeviceTypeID = m_DeviceTypeID;
			obj.DeviceTypeCName = m_DeviceTypeCName;
			obj.DeviceTypeEName = m_DeviceTypeEName;
			obj.DeviceCode = m_DeviceCode;
			obj.CreateUser = m_CreateUser;
			obj.CreateDate = m_CreateDate;
			obj.Enabled = m_Enabled;
			obj.IsGaugeM = m_IsGaugeM;
			obj.IsListM = m_IsListM;
			obj.IsControlM = m_IsControlM;
			obj.NewCode = m_NewCode;
			obj.IsNewAdded = m_IsNewAdded;
			obj.IsDeleted = m_IsDeleted;
			obj.AddedOrderNo = m_AddedOrderNo;
			obj.CallerLanguage = m_CallerLanguage;
			
			return obj;
		}

		#endregion

		#region override public method

		/// <summary>
		/// Save DeviceType (新增、修改或刪除).
		/// </summary>
		public bool Save(CDAL poDAL)
		{
			string sMode="";
			CDAL oDAL;

			//0.確認是否需刪除,如需刪除但為NewAdded,
			//  則不必去碰DB,只需在Collection作表示式
			if (IsNewAdded)
			{
				// A row that was added and then deleted before saving never reached the database,
				// so Save returns true without creating or touching any CDAL.
				if (IsDeleted) return true;
				else sMode="NEW";
			}
			else
			{
				// Mode table: new and not deleted is NEW, loaded and deleted is DELETE, loaded and
				// not deleted is EDIT.
				if (IsDeleted) sMode="DELETE";
				else sMode="EDIT";
			}

			//1.物件新增時DeviceTypeID不可為0
			if (sMode=="NEW") 
			{
				// Only NEW checks the id; EDIT and DELETE send whatever DeviceTypeID holds.
				if (m_DeviceTypeID == 0)		
				{
					throw new Exception(ClassName + ".Save:DeviceTypeID can not be empty."); 
				} 
			}

			//判斷poDAL是否為空,如為空則以內部oDAL處理,否則以外部oDAL唬理
			if (poDAL==null)
			{
				oDAL = new CDAL();
			}
			else
			{
				// A caller's CDAL is used as is and left open, so the caller can run several saves
				// on one connection and must close it.
				oDAL = poDAL;
			}

			try
			{
				if (sMode=="DELETE")
				{
					oDAL.CmdType = CmdType.StoredProcedure;

                    // DELETE needs only the language, the verb and the id.
                    oDAL.ExecNonQuery("DeviceTypeSelDel_sp", new object[]{"'zh-tw'", 
                    "'DELETE'", m_DeviceTypeID});
				}
				else
				{
					oDAL.CmdType = CmdType.StoredProcedure;

					// Argument order must match the procedure's parameter list; the Chinese name
					// and CreateUser get an N prefix before their quoted text, and the four flags
					// go through BoolToInt.
					oDAL.ExecNonQuery("DeviceTypeNewEdt_sp", new object[]{"'zh-tw'", 
									sMode,
									m_DeviceTypeID, 
									"N" + CUtility.ToSQL(m_DeviceTypeCName, "STRING"), 
									CUtility.ToSQL(m_DeviceTypeEName, "STRING"), 
									CUtility.ToSQL(m_DeviceCode, "STRING"), 
									"N" + CUtility.ToSQL(m_CreateUser, "STRING"), 
									CUtility.ToSQL(m_CreateDate, "DATE"), 
									CUtility.BoolToInt(m_Enabled), 
									CUtility.BoolToInt(m_IsGaugeM), 
									CUtility.BoolToInt(m_IsListM), 
									CUtility.BoolToInt(m_IsControlM), 
									m_NewCode});
				}

				// Only a connection opened by this method is closed here, on success and again in
				// the catch.
				if (poDAL==null)
				{
					oDAL.CloseConn();
				}
				return true;
			}
			catch ( Exception e)
			{
				if (poDAL==null)
				{
					oDAL.CloseConn();
				}
				// The rethrown exception carries only the prefixed message, not the original
				// exception object.
				throw new Exception(ClassName + ".Save:" + e.Message) ;
			}
		}

		#endregion
		
		#region private method

		//下列情形呼叫此方法
		//1.New Cobj時
		//2.Detail Query時
		private void SetDefaultValue()
		{
			// Strings start as empty rather than null, so Save always passes text; numbers, flags
			// and CreateDate keep their type defaults (0, false, DateTime.MinValue).
			m_IsNewAdded = true;
			m_IsDeleted = false;
			m_DeviceTypeCName = "";
			m_DeviceTypeEName = "";
			m_DeviceCode = "";
			m_CreateUser = "";
		}

		//將物件資料由外部data source取出
		public void DataFromSource(IDataReader pdr)
		{
			m_IsNewAdded = false;
			m_IsDeleted = false;
			// A NULL id becomes 0 and each text column is trimmed, with NULL turned into an empty
			// string.
			m_DeviceTypeID = Convert.ToInt32(pdr["DeviceTypeID"] == System.DBNull.Value?0:pdr["DeviceTypeID"]);
			m_DeviceTypeCName = pdr["DeviceTypeCName"] == System.DBNull.Value? String.Empty : pdr["DeviceTypeCName"].ToString().Trim();
			m_DeviceTypeEName = pdr["DeviceTypeEName"] == System.DBNull.Value? String.Empty : pdr["DeviceTypeEName"].ToString().Trim();
			m_DeviceCode = pdr["DeviceCode"] == System.DBNull.Value? String.Empty : pdr["DeviceCode"].ToString().Trim();
			m_CreateUser = pdr["CreateUser"] == System.DBNull.Value? String.Empty : pdr["CreateUser"].ToString().Trim();
			// Convert.ToDateTime of null yields DateTime.MinValue, so a NULL CreateDate loads as
			// that value.
			m_CreateDate = Convert.ToDateTime(pdr["CreateDate"] == System.DBNull.Value? null : pdr["CreateDate"]);
			// NULL flags become 0 and so false; Convert.ToBoolean accepts a bool or a numeric
			// column.
			m_Enabled = Convert.ToBoolean(pdr["Enabled"] == System.DBNull.Value?0:pdr["Enabled"]);
			m_IsGaugeM = Convert.ToBoolean(pdr["IsGaugeM"] == System.DBNull.Value?0:pdr["IsGaugeM"]);
			m_IsListM = Convert.ToBoolean(pdr["IsListM"] == System.DBNull.Value?0:pdr["IsListM"]);
			m_IsControlM = Convert.ToBoolean(pdr["IsControlM"] == System.DBNull.Value?0:pdr["IsControlM"]);
			m_NewCode = m_DeviceTypeID;
		}

        #endregion
    }
}
