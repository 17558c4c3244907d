/*
 * Loads, lists and saves business-unit rows through CDAL. It does this either with the
 * PubBUSelDel_sp and PubBUNewEdt_sp procedures, with the mode chosen by an action string, or with
 * text SQL. Each reader-based loader builds a fresh CPubBU per row and fills it with
 * DataFromSource, which marks it as existing and copies BUID into NewCode; the parameterless
 * constructor instead marks the object as new. Save then picks NEW, EDIT or DELETE from the
 * IsNewAdded and IsDeleted flags. Static helpers fill DropDownList controls from the per-user or
 * full lists, and most database methods rewrap errors with ClassName and close the connection they
 * opened.
 */
namespace SystemBase
{
	using System;
	using System.Data;
	using System.Data.OleDb;
	using System.Data.SqlClient;
	using PelbeRiaDal;

	using System.Web.SessionState;
	using System.Web;
	using System.Web.UI.WebControls;

	/// <summary>
	/// A bind object for PubBU table data.
	/// </summary>
	[Serializable]
	public class CPubBU
	{

		/// <summary>
		/// Backing fields for the properties; DataFromSource and SetDefaultValue write them
		/// directly, and Copy reads them one by one.
		/// </summary>
		private string m_BUID;
		private string m_BUCode;
		private string m_BUName;
		private string m_BUDptNo;
		private bool m_IsOK;
		/// <summary>
		/// Set equal to BUID after loading and sent as the last PubBUNewEdt_sp argument on save.
		/// </summary>
		private string m_NewCode;
		/// <summary>
		/// True after the parameterless constructor, false after DataFromSource; together with
		/// m_IsDeleted it decides which action Save performs.
		/// </summary>
		private bool m_IsNewAdded;
		private bool m_IsDeleted;
		/// <summary>
		/// Carried along by Copy; Save does not send it to the database.
		/// </summary>
		private int m_AddedOrderNo;
		private string m_CallerLanguage;

		/// <summary>
		/// Prefix for every wrapped exception message in this class.
		/// </summary>
		public static readonly string ClassName = "CPubBU";

		#region <class properties>

		public string BUID
		{
		  get
		  {  
		     return m_BUID;
		  }
		  set
		  {
		     m_BUID = value;
		  }
		}

		public string BUCode
		{
		  get
		  {  
		     return m_BUCode;
		  }
		  set
		  {
		     m_BUCode = value;
		  }
		}

		public string BUName
		{
		  get
		  {  
		     return m_BUName;
		  }
		  set
		  {
		     m_BUName = value;
		  }
		}

		public string BUDptNo
		{
		  get
		  {  
		     return m_BUDptNo;
		  }
		  set
		  {
		     m_BUDptNo = value;
		  }
		}

		public bool IsOK
		{
		  get
		  {  
		     return m_IsOK;
		  }
		  set
		  {
		     m_IsOK = value;
		  }
		}

		public string NewCode
		{
		  get
		  {  
		     return m_NewCode;
		  }
		  set
		  {
		     m_NewCode = value;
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
		#endregion

		#region <Constructors>
		/// <summary>
		/// Starts an unsaved record, so a later Save issues NEW.
		/// </summary>
		public CPubBU() {
			this.SetDefaultValue();
		}
		 
		/// <summary>
		/// Skips SetDefaultValue and discards Load's result, so if no row matches, the strings stay
		/// null and IsNewAdded stays false.
		/// </summary>
		public CPubBU(string pnBUID) {
			Load(  pnBUID );
		}
		#endregion

		/// <summary>
		/// The new object's defaults are all overwritten, so the copy carries the same flags and
		/// action state as the source.
		/// </summary>
		public CPubBU Copy() {
			CPubBU buObj = new CPubBU();
			buObj.BUID = this.m_BUID;
			buObj.BUCode = this.m_BUCode;
			buObj.BUName = this.m_BUName;
			buObj.BUDptNo = this.m_BUDptNo;
			buObj.IsOK = this.m_IsOK;
			buObj.NewCode = this.m_NewCode;
			buObj.IsNewAdded = this.m_IsNewAdded;
			buObj.IsDeleted = this.m_IsDeleted;
			buObj.AddedOrderNo = this.m_AddedOrderNo;
			buObj.CallerLanguage = this.m_CallerLanguage;

			return buObj;
		}
 
		/// <summary>
		/// Doubles single quotes in the user name and treats null as empty before building the SQL
		/// text. Each returned BUID is reloaded through Load, which opens its own CDAL while this
		/// reader is still open. With several rows only the last one is kept, and with none the
		/// result is null.
		/// </summary>
		public static CPubBU getUserPubBU(string LoginUser)
		{
			CDAL poDAL = null;
			IDataReader dr = null;
			CPubBU pubBU = null;

			try
			{
				poDAL = new CDAL();
				poDAL.CmdType = CmdType.Text;
				dr = poDAL.ExecReader("select * from GetEmployeeBU('" + (LoginUser ?? "").Replace("'", "''") + "')");
				
				while (dr.Read())
				{
					string BUID = dr.GetValue(0).ToString();
					pubBU = new CPubBU();
					pubBU.Load(BUID);
				}

				dr.Close();
			}
			catch (Exception e1)
			{
				throw new Exception(ClassName + ".Exists:Get BU Error.-->" + e1.Message);
			}
			finally
			{
				poDAL.CloseConn();
			}

			return pubBU;
		}

		/// <summary>
		/// Returns the BUName of the last matching row, or an empty string when nothing matches;
		/// quotes in the ID are doubled before it enters the SQL text.
		/// </summary>
		public static string BUIDtoBUName(string strBUID)
		{
			CDAL poDAL = null;
			IDataReader dr = null;
			string strBUName="";

			try
			{
				poDAL = new CDAL();
				poDAL.CmdType = CmdType.Text;
				dr = poDAL.ExecReader("select BUName from pubBU where BUID='" + (strBUID ?? "").Replace("'", "''") + "'");
				
				while (dr.Read())
				{
					strBUName = dr["BUName"].ToString();	
				}

				dr.Close();
			}
			catch (Exception e1)
			{
				throw new Exception(ClassName + ".Exists:Error occurred.-->" + e1.Message);
			}
			finally
			{
				poDAL.CloseConn();
			}
			return strBUName;
		}

		/// <summary>
		/// Appends to pddl without clearing it: an optional empty-value placeholder first, then one
		/// item per BU from getUserPrivBU, with BUID as the value and BUName as the text. Only
		/// pddl.Items is changed, even though the list is passed by ref.
		/// </summary>
		public static  void FillBUDDL(ref DropDownList pddl, string LoginUser, bool isNull)
		{
			//get BU arraylist
			CPubBUs aBUs;
			ListItem newItem = new ListItem();
			
			aBUs = getUserPrivBU(LoginUser);
			if (isNull)
			{
				newItem.Value = "";
				newItem.Text = "請選擇!";
				pddl.Items.Add(newItem);
			}
			for(int i = 0; i < aBUs.Count; i++)
			{
				newItem = new ListItem();
				newItem.Value = aBUs[i].BUID;
				newItem.Text = aBUs[i].BUName;
				pddl.Items.Add(newItem);
			}

		}

		/// <summary>
		/// Same pattern as FillBUDDL, but over every BU returned by LoadAll and with an English
		/// placeholder.
		/// </summary>
		public static  void FillAllBUDDL(ref DropDownList pddl, bool isNull)
		{
			CPubBUs aBUs;
			ListItem newItem = new ListItem();
			
			aBUs = LoadAll();
			if (isNull)
			{
				newItem.Value = "";
				newItem.Text = "--Select--";
				pddl.Items.Add(newItem);
			}
			for(int i = 0; i < aBUs.Count; i++)
			{
				newItem = new ListItem();
				newItem.Value = aBUs[i].BUID;
				newItem.Text = aBUs[i].BUName;
				pddl.Items.Add(newItem);
			}

		}

		/// <summary>
		/// Overload that adds no placeholder item.
		/// </summary>
		public static  void FillBUDDL(ref DropDownList pddl, string LoginUser)
		{
		    FillBUDDL(ref pddl, LoginUser, false);
		}

		/// <summary>
		/// Each row goes through DataFromSource, so the procedure must return the BUID, BUCode,
		/// BUName, BUDptNo and IsOK columns. An empty collection, not null, comes back when there
		/// are no rows.
		/// </summary>
		public static CPubBUs getUserPrivBU(string LoginUser)
		{
			CPubBU curBU;
			CPubBUs aBUs = null;
			IDataReader dbReader = null;
			CDAL poDAL = null;

			try
			{
				aBUs = new CPubBUs();
				poDAL = new CDAL();
				poDAL.CmdType = CmdType.StoredProcedure;
				dbReader = poDAL.ExecReader("GetUserPrivBU_sp", new object[] {  CUtility.ToSQL(LoginUser, "STRING") }); 

				while (dbReader.Read())
				{
					curBU = new CPubBU();
					curBU.DataFromSource(dbReader); 
					aBUs.Add(curBU);
					curBU = null;
				}
			}
			catch (Exception e2) {
				throw new Exception(ClassName + ".getUserPrivBU:" + e2.Message);
			}
			finally 
			{
				if(dbReader!=null)
				{
					if(!dbReader.IsClosed) dbReader.Close();
					dbReader.Dispose();
				}
				poDAL.CloseConn();
			}
			return aBUs;
		}


		/// <summary>
		/// The language and mode arguments carry literal single quotes inside the string values, as
		/// in Load and the other PubBUSelDel_sp calls; Save passes its Action to PubBUNewEdt_sp
		/// without them.
		/// </summary>
		public static bool Exists(string psBUID)
		{
			bool Result = false;
			CDAL poDAL = null;

			try
			{
				poDAL = new CDAL();
				poDAL.CmdType = CmdType.StoredProcedure;
				Result = poDAL.ExecBoolean("PubBUSelDel_sp", new object[] { 
				                           "'zh-tw'", "'EXISTS_1'",
										   CUtility.Quote(psBUID) });
			}
			catch (Exception e1) {
				throw new Exception(ClassName + ".Exists:Error occurred.-->" + e1.Message);
			}
			finally {
				poDAL.CloseConn();
			}
			return Result;
		}

		/// <summary>
		/// Fills this object from the first ONE_1 row and returns true. It returns false and leaves
		/// every field untouched when no row is found.
		/// </summary>
		public bool Load(string psBUID)
		{		
			IDataReader dbReader = null;
			CDAL poDAL = null;
			bool Result = false;

			try
			{				
				poDAL = new CDAL();
				poDAL.CmdType = CmdType.StoredProcedure;
				dbReader = poDAL.ExecReader("PubBUSelDel_sp", new object[] { 
				                            "'zh-tw'", "'ONE_1'", 
											CUtility.Quote(psBUID) });
				if (dbReader.Read())
				{
					this.DataFromSource(dbReader);
					Result = true;
				}
				else
				{
					Result = false;
				}
			}
			catch (Exception e) {
				throw new Exception(ClassName + ".Load:Error occurred.-->" + e.Message);
			}
			finally {
				if(dbReader!=null)
				{
					if(!dbReader.IsClosed) dbReader.Close();
					dbReader.Dispose();
				}
				poDAL.CloseConn();
			}
			return Result;
		}


		/// <summary>
		/// Page index and size are passed to the PAGE mode unchecked; each returned row becomes one
		/// existing CPubBU.
		/// </summary>
		public static CPubBUs LoadPage(int pnPageIndex, int pnPageSize)
		{			
		
			CPubBU curBU;
			CPubBUs aBUs = null;
			IDataReader dbReader = null;
			CDAL poDAL = null;

			try
			{
				aBUs = new CPubBUs();

				poDAL = new CDAL();
				poDAL.CmdType = CmdType.StoredProcedure;
				dbReader = poDAL.ExecReader("PubBUSelDel_sp", new object[] {
				                            "'zh-tw'", "'PAGE'", pnPageIndex, pnPageSize}); 
				while (dbReader.Read())
				{
					curBU = new CPubBU();
					curBU.DataFromSource(dbReader); 
					aBUs.Add(curBU);
					curBU = null;
				}
			}
			catch (Exception e2) {
				throw new Exception(ClassName + ".LoadPage:" + e2.Message);
			}
			finally {
				if(dbReader!=null)
				{
					if(!dbReader.IsClosed) dbReader.Close();
					dbReader.Dispose();
				}
				poDAL.CloseConn();
			}
			return aBUs;
		}

		/// <summary>
		/// Runs psSql exactly as given. Its result must expose the columns DataFromSource reads, or
		/// the lookup fails inside the loop and is rethrown with the LoadBySql prefix.
		/// </summary>
		public static CPubBUs LoadBySql(string psSql)
		{			
			CPubBU curBU;
			CPubBUs aBUs = null;
			IDataReader dbReader = null;
			CDAL poDAL = null;

			try
			{
				aBUs = new CPubBUs();

				poDAL = new CDAL();
				poDAL.CmdType = CmdType.Text;
				dbReader = poDAL.ExecReader(psSql);
				while (dbReader.Read())
				{
					curBU = new CPubBU();
					curBU.DataFromSource(dbReader); 
					aBUs.Add(curBU);
					curBU = null;
				}
			}
			catch (Exception e2) {
				throw new Exception(ClassName + ".LoadBySql:" + e2.Message);
			}
			finally {
				if(dbReader!=null)
				{
					if(!dbReader.IsClosed) dbReader.Close();
					dbReader.Dispose();
				}
				poDAL.CloseConn();
			}
			return aBUs;
		}

		/// <summary>
		/// ALL mode of the procedure; FillAllBUDDL builds its list from this.
		/// </summary>
		public static CPubBUs LoadAll()
		{			
		
			CPubBU curBU;
			CPubBUs aBUs = null;
			IDataReader dbReader = null;
			CDAL poDAL = null;

			try
			{
				aBUs = new CPubBUs();

				poDAL = new CDAL();
				poDAL.CmdType = CmdType.StoredProcedure;
				dbReader = poDAL.ExecReader("PubBUSelDel_sp", new object[] { 
				                            "'zh-tw'", "'ALL'" }); 
				while (dbReader.Read())
				{
					curBU = new CPubBU();
					curBU.DataFromSource(dbReader); 
					aBUs.Add(curBU);
					curBU = null;
				}
			}
			catch (Exception e2) {
				throw new Exception(ClassName + ".LoadAll:" + e2.Message);
			}
			finally {
				if(dbReader!=null)
				{
					if(!dbReader.IsClosed) dbReader.Close();
					dbReader.Dispose();
				}
				poDAL.CloseConn();
			}
			return aBUs;
		}

		/// <summary>
		/// A new object that is also deleted returns true with no database call, because nothing
		/// was ever stored. Otherwise new gives NEW, existing plus deleted gives DELETE, and
		/// anything else gives EDIT; for example, a record read by Load and then marked IsDeleted
		/// gives DELETE. A poDAL supplied by the caller stays open, and only a CDAL created here is
		/// closed, on success and on failure.
		/// </summary>
		public bool Save(CDAL poDAL)
		{
			string Action="";
			CDAL cDAL;

			if(IsNewAdded)
			{
				if(IsDeleted)
					return true;
				else
					Action = "NEW";
			}
			else
			{
				if(IsDeleted)
					Action = "DELETE";
				else
					Action = "EDIT";
			}
				
			if(Action!="NEW")
			{
				// NEW may go ahead with an empty BUID, while EDIT and DELETE need one.
				if(m_BUID.Length==0)
				{
					throw new Exception(ClassName+ ".Save:BUID can not be empty.");
				}
			}

			if(poDAL==null)
			{
				cDAL =  new CDAL();
			}
			else
			{
				cDAL = poDAL;
			}

			try
			{
				if(Action=="DELETE")
				{
					cDAL.CmdType = CmdType.StoredProcedure;
					// Passes m_BUID directly rather than through CUtility.Quote, and sends no
					// updater argument, unlike the static Delete.
					cDAL.ExecNonQuery("PubBUSelDel_sp", new object[] { 
									  "'zh-tw'", "'DELETE'",
									  m_BUID});
				}
				else
				{
					cDAL.CmdType = CmdType.StoredProcedure;
					// Argument order follows the procedure's parameter list: language, action,
					// BUID, BUCode, BUName, BUDptNo, IsOK as an int, then NewCode.
					cDAL.ExecNonQuery("PubBUNewEdt_sp", new object[] { 
									  "'zh-tw'",
					                  Action, CUtility.ToSQL(m_BUID, "STRING"), 
									  CUtility.ToSQL(m_BUCode, "STRING"),
									  CUtility.ToSQL(m_BUName, "STRING"), CUtility.ToSQL(m_BUDptNo, "STRING"),
									  CUtility.BoolToInt(m_IsOK),
									  CUtility.ToSQL(m_NewCode, "STRING") });
					 
				}

				if(poDAL==null)
				{
					cDAL.CloseConn();
				}

				return true;
			}
			catch (Exception e2) {
				if(poDAL==null)
				{
					cDAL.CloseConn();
				}
				throw new Exception(ClassName+ ".Save:" + e2.Message);
			}
			
		}

		/// <summary>
		/// Also sends psLUpBy as a fourth argument, and always opens and closes its own CDAL.
		/// </summary>
		public static  bool Delete(string psLUpBy, string psBUID)
		{
			if(psBUID.Length==0)
			{
				throw new Exception(ClassName+ ".Delete:BUID can not be empty.");
			}

			CDAL poDAL=null;

			try
			{
				poDAL = new CDAL();
				poDAL.CmdType = CmdType.StoredProcedure;
				poDAL.ExecNonQuery("PubBUSelDel_sp", new object[] { 
				                    "'zh-tw'", "'DELETE'", 
									CUtility.Quote(psBUID), psLUpBy });
			}
			catch (Exception e2) {
				throw new Exception(ClassName+ ".Delete:" + e2.Message);
			}
			finally{
				poDAL.CloseConn();
			}
			return true;
		}

		/// <summary>
		/// Returns the BUID of the first GetEmployeeBU row, or an empty string when there is none,
		/// whereas getUserPubBU keeps the last row and loads the full record.
		/// </summary>
		public static string GetUserBU(string empID)
		{
			
			string sql = "select BUID  from GetEmployeeBU ("+CUtility.ToSQL(empID)+")";
			CDAL cdal = new CDAL();
			try
			{
				cdal.CmdType = CmdType.Text;
				IDataReader dr = cdal.ExecReader(sql);
				string str="";
				if(dr.Read()) str = dr["BUID"].ToString();
				dr.Close();

				return str;
			}
			catch(Exception e1)
			{
				throw e1;
			}
			finally
			{
				cdal.CloseConn();
			}
		}

		/// <summary>
		/// True as soon as pubUserType has any row for the user with UserType 1 or 2; the columns
		/// of that row are never read.
		/// </summary>
		public static  bool HasBUPermission(string userID)
		{
			string sql = "select * from pubUserType ";
			sql += " where (UserType=2 or UserType = 1) and UserID=" + CUtility.ToSQL(userID);
			CDAL cdal = new CDAL();
			try{
				bool ok = false;
				cdal.CmdType = CmdType.Text;
				IDataReader dr = cdal.ExecReader(sql);
				ok = dr.Read();			
				return ok;
			}
			catch(Exception e1)
			{
				throw e1;
			}
			finally{
				cdal.CloseConn();
			}
		}

		/// <summary>
		/// Marks the object new and not deleted and blanks every string field except BUID, which
		/// stays null until it is set.
		/// </summary>
		private  void SetDefaultValue()
		{
			m_IsNewAdded = true;
			m_IsDeleted = false;
			CUtility.BoolToInt(m_IsOK);
			m_BUCode = "";
			m_BUName = "";
			m_BUDptNo = "";
			m_NewCode = "";
		}

		/// <summary>
		/// Maps the reader's current row into the fields. DBNull becomes an empty string and text
		/// is trimmed, so a padded value such as "A01  " becomes "A01", while a null IsOK becomes
		/// false. Copying BUID into NewCode means an unchanged record saved with EDIT sends the
		/// same ID in both positions.
		/// </summary>
		public  void DataFromSource(IDataReader pdr)
		{
			m_IsNewAdded = false;
			m_IsDeleted = false;
			m_BUID = pdr["BUID"] == System.DBNull.Value ? string.Empty : pdr["BUID"].ToString().Trim();
			m_BUCode = pdr["BUCode"] == System.DBNull.Value ? string.Empty : pdr["BUCode"].ToString().Trim();
			m_BUName = pdr["BUName"] == System.DBNull.Value ? string.Empty : pdr["BUName"].ToString().Trim();
			m_BUDptNo = pdr["BUDptNo"] == System.DBNull.Value ? string.Empty : pdr["BUDptNo"].ToString().Trim();
			m_IsOK = System.Convert.ToBoolean(pdr["IsOK"] == System.DBNull.Value ? 0 : pdr["IsOK"]);
			m_NewCode = m_BUID;
		}
	}
}
