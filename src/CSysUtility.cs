/*
 * Static helpers read lookup data through CDAL and return it as ListItem arrays, DataSets or
 * single strings, or load it into web list controls. A handful of instance methods send UDP
 * messages to host:port lists stored as config values. Most query methods share one sequence:
 * create a CDAL, set a text command, build the SQL, execute it, and close the connection in
 * finally. Any exception is rethrown as a new Exception whose message carries a method label. Many
 * methods choose columns by the session "LANGUAGE" value, where "zh-tw" selects the
 * Chinese-description column and anything else or a missing value selects the English one. The UDP
 * senders depend on GetSingleConfigValue, the Bind*List methods depend on GetAreaList and
 * GetFactoryList, and several drop-down fillers go through FillDDL2.
 */
using System;
using System.Data;
using PelbeRiaDal;
using System.Net.Sockets;
using System.Web.UI.WebControls;
using System.Web;
namespace SystemBase
{
	/// <summary>
	/// The class has no fields and an empty constructor. Every query helper is static, so an
	/// instance is only needed to call the five UDP send methods.
	/// </summary>
	public class CSysUtility
	{
		public CSysUtility()
		{
		}
		/// <summary>
		/// 按Option获取Item的记录数
		/// </summary>
		public static int GetOptionItemCount(string psTypeCode,string psOptionCode)
		{
			// The declaration with null lets the finally block refer to obj. The CDAL is created
			// inside try so that construction failures are wrapped like query failures.
			CDAL obj = null;
			int nCount = 0;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				// Both codes must match, so the count covers items of one option within one type.
				// The result is whatever ExecInt reads from the single count cell.
				string strSQL="select count(1) from BReqOptionItem_vw(nolock) where TypeCode=" + CUtility.Quote(psTypeCode) + "  and OptionCode=" + CUtility.Quote(psOptionCode);
				nCount = obj.ExecInt(strSQL);
			}
			catch(Exception e)
			{
				// The new Exception carries only the inner message with a label prefix, so callers
				// see neither the original exception type nor its stack trace.
				throw new Exception("CSysUtility.GetOptionItemCount:"+e.Message);
			}
			finally
			{
				// The finally block closes the connection after both a successful count and a
				// failed one, before the value is returned or the wrapped exception leaves.
				obj.CloseConn();
			}
			return nCount;
		}
		/// <summary>
		/// Runs the caller's SQL text as given and returns the DataSet that GetDataSet produces.
		/// The empty DataSet created first is replaced on success.
		/// </summary>
		public static DataSet GetDataSetbySql(string strSql)
		{
			CDAL obj = null;
			DataSet ds = new DataSet();
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				ds =  obj.GetDataSet(strSql);
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetDataSetbySql:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return ds;
		}
		/// <summary>
		/// Department codes become item values and names become item texts, because FillDDL2 reads
		/// column 0 as value and column 1 as text. The select therefore lists DeptCode first.
		/// IsDefault decides whether a leading placeholder item is added.
		/// </summary>
		public static void GetALLDept(DropDownList ddl,bool IsDefault)
		{
			string strSQL;
			// The session check picks CnName for "zh-tw" and EnName otherwise. Both are aliased to
			// DeptName, so the column shape is the same either way.
			if (System.Web.HttpContext.Current.Session["LANGUAGE"] !=null && System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw") strSQL = "select DeptCode,CnName as DeptName from Department(nolock)"; else strSQL = "select DeptCode,EnName as DeptName from Department(nolock)";
			
			FillDDL2(ddl, strSQL, IsDefault);
		}
		
		/// <summary>
		/// Sends the text "0" to every target in the "AlarmTakeIP" config value. For example,
		/// "hostA:9000;hostB:9001" yields two sends: one to hostA on port 9000 and one to hostB on
		/// port 9001.
		/// </summary>
		public void UDPSendMsg()
		{
     
			// One SocketMessage is created per call and reused for every target in the list.
			SocketMessage objSender = new SocketMessage();
	      
			string strTargetList=CSysUtility.GetSingleConfigValue("AlarmTakeIP");

			// RemoveEmptyEntries drops the empty pieces that ";;" or a trailing ";" would produce.
			// An empty config value gives zero targets, so nothing is sent.
			string[] aTargets=strTargetList.Split(new string[] {";"},StringSplitOptions.RemoveEmptyEntries);
            
			for(int m=0;m<aTargets.Length;m++)
			{
                    // An entry with no ":" part leaves aHostPort with one element, so aHostPort[1] throws. A
                    // port that is not numeric makes Convert.ToInt32 throw. In either case the
                    // targets after it in the list are not sent.
                    string[] aHostPort=aTargets[m].Split(new string[] {":"},StringSplitOptions.RemoveEmptyEntries);

					// Only the first two pieces of the split are used. "h:1:2" becomes
					// ["h","1","2"] and sends to host h on port 1.
					objSender.UDPSendMSG("0",aHostPort[0],Convert.ToInt32(aHostPort[1]));
			    
			}
		}
		/// <summary>
		/// Same loop as UDPSendMsg, but over the "ServerIP" config value, and it sends the caller's
		/// message text instead of "0".
		/// </summary>
		public void UDPSendServer(string msg)
		{
     
			SocketMessage objSender = new SocketMessage();
	      
			string strTargetList=CSysUtility.GetSingleConfigValue("ServerIP");

			string[] aTargets=strTargetList.Split(new string[] {";"},StringSplitOptions.RemoveEmptyEntries);
            
			for(int m=0;m<aTargets.Length;m++)
			{
                    // Splitting on ":" with RemoveEmptyEntries turns "host:" into a single piece,
                    // so the port index that follows has nothing to read.
                    string[] aHostPort=aTargets[m].Split(new string[] {":"},StringSplitOptions.RemoveEmptyEntries);

					objSender.UDPSendMSG(msg,aHostPort[0],Convert.ToInt32(aHostPort[1]));
			    
			}
		}

		/// <summary>
		/// Sends "0" to each host:port in the "CenterTakeIP" config value, using the same parsing
		/// as the other UDP senders.
		/// </summary>
		public void UDPSendToCenter()
		{
     
			SocketMessage objSender = new SocketMessage();
	      
			string strTargetList=CSysUtility.GetSingleConfigValue("CenterTakeIP");

			string[] aTargets=strTargetList.Split(new string[] {";"},StringSplitOptions.RemoveEmptyEntries);
            
			for(int m=0;m<aTargets.Length;m++)
			{
                    string[] aHostPort=aTargets[m].Split(new string[] {":"},StringSplitOptions.RemoveEmptyEntries);
					
					// Entries are processed in list order, so a failing entry stops the sends to
					// every entry after it.
					objSender.UDPSendMSG("0",aHostPort[0],Convert.ToInt32(aHostPort[1]));
			}
		}

		/// <summary>
		/// Overload that sends the caller's Mark text, instead of "0", to each "CenterTakeIP"
		/// target.
		/// </summary>
		public void UDPSendToCenter(string Mark)
		{
     
			SocketMessage objSender = new SocketMessage();
	      
			string strTargetList=CSysUtility.GetSingleConfigValue("CenterTakeIP");

			string[] aTargets=strTargetList.Split(new string[] {";"},StringSplitOptions.RemoveEmptyEntries);
            
			for(int m=0;m<aTargets.Length;m++)
			{
                    string[] aHostPort=aTargets[m].Split(new string[] {":"},StringSplitOptions.RemoveEmptyEntries);
 
					objSender.UDPSendMSG(Mark,aHostPort[0],Convert.ToInt32(aHostPort[1]));
			}
		}

		/// <summary>
		/// Overload of UDPSendMsg that sends Mark rather than "0" to each "AlarmTakeIP" target.
		/// </summary>
		public void UDPSendMsg(string Mark)
		{
     
			SocketMessage objSender = new SocketMessage();
	      
			string strTargetList=CSysUtility.GetSingleConfigValue("AlarmTakeIP");

			string[] aTargets=strTargetList.Split(new string[] {";"},StringSplitOptions.RemoveEmptyEntries);
            
			for(int m=0;m<aTargets.Length;m++)
			{
                    string[] aHostPort=aTargets[m].Split(new string[] {":"},StringSplitOptions.RemoveEmptyEntries);

					objSender.UDPSendMSG(Mark,aHostPort[0],Convert.ToInt32(aHostPort[1]));
			}
		}

		/// <summary>
		/// Builds one exception-log record from the four strings and saves it through
		/// CPubExceptionLog. No try/catch is used, so a failing Save reaches the caller unchanged.
		/// </summary>
		public static void  ExceptionLogWriteDB(string strClass,string strType,string strException,string strCreateUser)
		{
			CPubExceptionLog objExceptionLog=new CPubExceptionLog(); 

			objExceptionLog.Class=strClass;
			objExceptionLog.Type=strType;
			objExceptionLog.Exception=strException;
			objExceptionLog.CreateUser=strCreateUser;
			// The timestamp is the server's local time from DateTime.Now, not UTC.
			objExceptionLog.CreateTime=System.DateTime.Now;

			// Save is given null; what that argument selects is up to CPubExceptionLog.
			objExceptionLog.Save(null);
		}

			/// <summary>
			/// Returns every column of the BSpecialManagement rows that match both the level code
			/// and the department code.
			/// </summary>
			public static DataSet GetSpecialManagementItem(string DeptLevelName,string DeptCode)
			{
				CDAL obj = null;

				DataSet dsRtnData = new DataSet();
				string strSQL;
				try
				{

					obj = new CDAL();

					obj.CmdType = CmdType.Text;

					// Both values are embedded as quoted literals after SqlEscape. A null argument
					// becomes '' and so matches only empty strings in the table.
					strSQL = "select * from BSpecialManagement where LevelCode='"+SqlEscape(DeptLevelName)+"' and DeptCode = '"+SqlEscape(DeptCode)+"'";
					dsRtnData =  obj.GetDataSet(strSQL);
				}
				catch(Exception e)
				{
					// The message label reads GetOptionItem, so failures from this method appear
					// under that label.
					throw new Exception("CSysUtility.GetOptionItem:"+e.Message);
				}
				finally
				{
					obj.CloseConn();
				}

				return dsRtnData;
			}

			/// <summary>
			/// Builds items of the fixed type 'PUBLIC' in OrderBy order. Text is the
			/// language-chosen description and Value is ItemCode. No matching rows gives an empty
			/// array, not null.
			/// </summary>
			public static ListItem[] GetOptionItems(string psOptionCode)
			{
				CDAL obj = null;
				ListItem[] objTemp = null;
				try
				{
					obj = new CDAL();
					obj.CmdType = CmdType.Text;
					string strSQL;

					if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
						strSQL = "select ItemCode,ItemCDesc as ItemDesc from BReqOptionItem_vw(nolock) where TypeCode='PUBLIC' and OptionCode=" + CUtility.Quote(psOptionCode) + " order by OrderBy";
					else
						strSQL = "select ItemCode,ItemEDesc as ItemDesc from BReqOptionItem_vw(nolock) where TypeCode='PUBLIC' and OptionCode=" + CUtility.Quote(psOptionCode) + " order by OrderBy";
					
					// Only Tables[0] is read, so the query is expected to yield a single result
					// table.
					DataSet ds = obj.GetDataSet(strSQL);
					int nLen = ds.Tables[0].Rows.Count;
					// The array is sized to the row count before it is filled, so every slot holds
					// an item once the loop ends.
					objTemp = new ListItem[nLen];
					for(int i = 0;i < nLen;i++)
					{
						ListItem it = new ListItem();
						it.Text = ds.Tables[0].Rows[i]["ItemDesc"].ToString();
						it.Value = ds.Tables[0].Rows[i]["ItemCode"].ToString();
						objTemp[i] = it;
					}
				}
				catch(Exception e)
				{
					throw new Exception("CSysUtility.GetOptionItems:"+e.Message);
				}
				finally
				{
					obj.CloseConn();
				}
				return objTemp;
			}

			/// <summary>
			/// The language comes from strLang rather than the session. "C" selects ItemCDesc and
			/// any other value, including null, selects ItemEDesc.
			/// </summary>
			public static string GetOptionItemDesc(string psOptionCode,string TypeCode,string ItemCode,string strLang)
			{
				CDAL obj = null;
				string strReturn = "";
				try
				{
					obj = new CDAL();
					obj.CmdType = CmdType.Text;


					string strSQL;
					if (strLang=="C") //简体
						strSQL = "select ItemCDesc as ItemDesc from BReqOptionItem_vw(nolock) where TypeCode=" + CUtility.Quote(TypeCode) + " and OptionCode=" + CUtility.Quote(psOptionCode) + " and ItemCode=" + CUtility.Quote(ItemCode) + " order by OrderBy";
					else
						strSQL = "select ItemEDesc as ItemDesc from BReqOptionItem_vw(nolock) where TypeCode=" + CUtility.Quote(TypeCode) + " and OptionCode=" + CUtility.Quote(psOptionCode) + " and ItemCode=" + CUtility.Quote(ItemCode) + " order by OrderBy";
					// ExecString supplies the single returned value. The ORDER BY fixes the row
					// order should more than one item share this code.
					strReturn = obj.ExecString(strSQL);

				}
				catch(Exception e)
				{
					throw new Exception("CSysUtility.GetOptionItemDesc:"+e.Message);
				}
				finally
				{
					obj.CloseConn();
				}
				return strReturn;
			}

			/// <summary>
			/// Returns a one-element array holding a placeholder item. Its Value is the four-letter
			/// text "NULL", not a null reference, so callers detect "nothing chosen" by comparing
			/// against that string.
			/// </summary>
			public static ListItem[] AddNullItems()
			{
				ListItem[] objTemp = new ListItem[1];
				ListItem objBlankItem = new ListItem();
				if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
					objBlankItem.Text = "--请选择--";
				else
					objBlankItem.Text = "--Select--";
				objBlankItem.Value = "NULL";
				objTemp[0] = objBlankItem;
				return objTemp;
			}
			/// <summary>
		/// 按Option获取Item集合
		/// </summary>
		public static ListItem[] GetOptionItemsForCHS(string psTypeCode,string psOptionCode)
		{
			// Unlike GetOptionItems, this always reads the Chinese description, ItemCDesc,
			// whatever the session language.
			CDAL obj = null;
			ListItem[] objTemp = null;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;
				strSQL = "select ItemCode,ItemCDesc as ItemDesc from BReqOptionItem_vw(nolock) where TypeCode=" + CUtility.Quote(psTypeCode) + "  and OptionCode=" + CUtility.Quote(psOptionCode) + " order by OrderBy";
				DataSet ds = obj.GetDataSet(strSQL);
				int nLen = ds.Tables[0].Rows.Count;
				objTemp = new ListItem[nLen];
				for(int i = 0;i < nLen;i++)
				{
					ListItem it = new ListItem();
					it.Text = ds.Tables[0].Rows[i]["ItemDesc"].ToString();
					it.Value = ds.Tables[0].Rows[i]["ItemCode"].ToString();
					objTemp[i] = it;
				}
			}
			catch(Exception e)
			{
				// The label reads GetOptionItems, so errors here share a log prefix with those
				// overloads.
				throw new Exception("CSysUtility.GetOptionItems:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return objTemp;
		}
			/// <summary>
			/// Same as the single-argument overload, except that TypeCode comes from the caller.
			/// FillDDL uses this overload to populate drop-downs.
			/// </summary>
			public static ListItem[] GetOptionItems(string psTypeCode,string psOptionCode)
			{
				CDAL obj = null;
				ListItem[] objTemp = null;
				try
				{
					obj = new CDAL();
					obj.CmdType = CmdType.Text;
					
					string strSQL;
					
					// The Session lookup requires a live HttpContext, so this overload fails
					// outside a web request. The failure arrives wrapped.
					if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
						strSQL = "select ItemCode,ItemCDesc as ItemDesc from BReqOptionItem_vw(nolock) where TypeCode=" + CUtility.Quote(psTypeCode) + "  and OptionCode=" + CUtility.Quote(psOptionCode) + " order by OrderBy";
					else
						strSQL = "select ItemCode,ItemEDesc as ItemDesc from BReqOptionItem_vw(nolock) where TypeCode=" + CUtility.Quote(psTypeCode) + "  and OptionCode=" + CUtility.Quote(psOptionCode) + " order by OrderBy";
					
					DataSet ds = obj.GetDataSet(strSQL);
					int nLen = ds.Tables[0].Rows.Count;
					objTemp = new ListItem[nLen];
					for(int i = 0;i < nLen;i++)
					{
						ListItem it = new ListItem();
						it.Text = ds.Tables[0].Rows[i]["ItemDesc"].ToString();
						it.Value = ds.Tables[0].Rows[i]["ItemCode"].ToString();
						objTemp[i] = it;
					}
				}
				catch(Exception e)
				{
					throw new Exception("CSysUtility.GetOptionItems:"+e.Message);
				}
				finally
				{
					obj.CloseConn();
				}
				return objTemp;
			}
			
			/// <summary>
			/// 将Dataset转换为ListItem数组（默认字段Text=AssertName；Value=AssertID）
			/// </summary>
			/// <param name="ds">DataSet</param>
			/// <returns>ListItem</returns>
		public static ListItem[] DataSetToListItem(DataSet ds)
		{
			// Maps the fixed columns AssertName to Text and AssertID to Value. A table without
			// either column throws inside the loop, and that exception is rewrapped with this
			// method's label.
			ListItem[] objTemp = null;

			try
			{
				// No connection is involved, so there is no finally block. A null ds or a DataSet
				// without tables throws here and is wrapped.
				int nLen = ds.Tables[0].Rows.Count;
				objTemp = new ListItem[nLen];
				for(int i = 0;i < nLen;i++)
				{
					ListItem it = new ListItem();
					it.Text = ds.Tables[0].Rows[i]["AssertName"].ToString();
					it.Value = ds.Tables[0].Rows[i]["AssertID"].ToString();
					objTemp[i] = it;
				}
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.DataSetToListItem:"+e.Message);
			}
			return objTemp;
		}
		/// <summary>
		/// 将Dataset转换为ListItem数组
		/// </summary>
		/// <param name="ds">DataSet</param>
		/// <param name="txt">Text字段</param>
		/// <param name="value">Value字段</param>
		/// <returns>ListItem</returns>
		public static ListItem[] DataSetToListItem(DataSet ds,string txt,string value)
		{
			// The caller names the columns, for example
			// DataSetToListItem(ds,"DeptName","DeptCode") gives Text=DeptName and Value=DeptCode.
			// A DBNull cell becomes an empty string through ToString.
			ListItem[] objTemp = null;

			try
			{
				int nLen = ds.Tables[0].Rows.Count;
				objTemp = new ListItem[nLen];
				for(int i = 0;i < nLen;i++)
				{
					ListItem it = new ListItem();
					it.Text = ds.Tables[0].Rows[i][txt].ToString();
					it.Value = ds.Tables[0].Rows[i][value].ToString();
					objTemp[i] = it;
				}
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.DataSetToListItem:"+e.Message);
			}
			return objTemp;
		}
/// <summary>
		/// 按Option获取Item集合
		/// </summary>
		public static ListItem[] GetOptionItems(string psTypeCode,string psParentOptionCode,string psOptionCode)
		{
			// Reads BReqOption2_vw filtered by type, parent code and ItemCode. The third argument
			// is compared with the ItemCode column, so the result normally holds at most the items
			// with that code.
			CDAL obj = null;
			ListItem[] objTemp = null;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;

				// Only the Chinese description is selected and no ORDER BY is applied, so the row
				// order is whatever the database returns.
				strSQL = "select ItemCode,ItemCDesc from BReqOption2_vw where TypeCode=" + CUtility.Quote(psTypeCode) + " and parentcode=" + CUtility.Quote(psParentOptionCode) + " and ItemCode=" + CUtility.Quote(psOptionCode);
								
				DataSet ds = obj.GetDataSet(strSQL);
				int nLen = ds.Tables[0].Rows.Count;
				objTemp = new ListItem[nLen];
				for(int i = 0;i < nLen;i++)
				{
					ListItem it = new ListItem();
					it.Text = ds.Tables[0].Rows[i]["ItemCDesc"].ToString();
					it.Value = ds.Tables[0].Rows[i]["ItemCode"].ToString();
					objTemp[i] = it;
				}
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetOptionItems:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return objTemp;
		}		
		public static string[] GetStringOptionItems(string psTypeCode,string psOptionCode)
		{
			// Returns just the item codes of one option, in OrderBy order, as a plain string
			// array.
			CDAL obj = null;
			string[] aTemp = null;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;

				strSQL = "select ItemCode from BReqOptionItem_vw(nolock) where TypeCode=" + CUtility.Quote(psTypeCode) + "  and OptionCode=" + CUtility.Quote(psOptionCode) + " order by OrderBy";
				DataSet ds = obj.GetDataSet(strSQL);
				int nLen = ds.Tables[0].Rows.Count;
				aTemp = new string[nLen];
				for(int i = 0;i < nLen;i++)
				{
					aTemp[i] = ds.Tables[0].Rows[i]["ItemCode"].ToString();
				}
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetOptionItems:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return aTemp;
		}	
		
		/// <summary>
		/// Resolves the user's first BU, then returns ItemCDesc from the option item whose ItemCode
		/// equals that BU id under the option identified by type and option code.
		/// </summary>
		public static string GetInitalPassword(string strLogUser,string psTypeCode,string psOptionCode)
		{
			//根据用户ID找出用户所属BU
			string BuCode=CPubBU.getUserPrivBU(strLogUser)[0].BUID;


			int lnOptionID = CBReqOption.GetOptionID(psTypeCode,psOptionCode);
			CDAL obj = null;
			string strReturn = "";
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;

				// lnOptionID is an int, so it is appended as digits without quotes, while the BU
				// id is quoted after SqlEscape.
				strSQL = "select ItemCDesc from BReqOptionItem where OptionID=" + lnOptionID +" and ItemCode='" + SqlEscape(BuCode) + "'";
				
					strReturn = obj.ExecString(strSQL);

			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetOptionItemDesc:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return strReturn;
	
		}

		//获取IrDA学习协议名
		public static string GetIrDAStudyAgreement(string strKeyID)
		{
			// A reverse lookup within a fixed option ID: it matches ItemCDesc against the key and
			// returns that item's ItemCode.
			CDAL obj = null;
			string strReturn = "";
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;

				// Comparing OptionID against the quoted literal '135' relies on the database
				// converting it for the comparison.
				strSQL = "select ItemCode from BReqOptionItem where OptionID='135' and ItemCDesc='"+SqlEscape(strKeyID)+"'";
				strReturn = obj.ExecString(strSQL);

			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetIrDAStudyAgreement:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return strReturn;
		}

		//获取IrDA发送协议名
		public static string GetIrDASendAgreement(string strKeyID)
		{
			// Same reverse lookup as GetIrDAStudyAgreement, but against the fixed option ID 136.
			CDAL obj = null;
			string strReturn = "";
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;

				strSQL = "select ItemCode from BReqOptionItem where OptionID='136' and ItemCDesc='"+SqlEscape(strKeyID)+"'";
				strReturn = obj.ExecString(strSQL);

			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetIrDASendAgreement:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return strReturn;
		}

		//获取PCRITManager
		public static string GetPCRITManager(string strDepCode)
		{
			// Matches the department code against ItemEDesc, not ItemCode, within option 68, and
			// returns the ItemCode of the matching item.
			CDAL obj = null;
			string strReturn = "";
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;

				strSQL = "select ItemCode from BReqOptionItem where OptionID=68 and ItemEDesc='"+SqlEscape(strDepCode)+"'";
				strReturn = obj.ExecString(strSQL);

			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetPCRITManager:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return strReturn;
		}

		/// <summary>
		/// 按ItemCode、TypeCode、OptionCode得到选项标准值(返回中英文、单位、子分类和备注)
		/// </summary>
		/// <returns></returns>
		public static DataSet GetOptionItem(string strItemCode,string strTypeCode,string strOptionCode)
		{
			// The subquery finds the OptionID from type and option code. With "=", SQL Server
			// raises an error if that subquery yields more than one row, and the error reaches the
			// caller wrapped.
			CDAL obj = null;

			DataSet dsRtnData = new DataSet();

			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;
				// The string is split across several literals; the spaces at the start of each
				// continuation keep the SQL keywords apart.
				strSQL = "select ItemCode,ItemCDesc,Unit,Reqcategory,ItemCDesc,ItemEDesc,RowID" +
					" from BReqOptionItem where ItemCode = '"+SqlEscape(strItemCode)+"'"+
					" and OptionID = (select OptionID from BReqOption where Typecode = '"+SqlEscape(strTypeCode)+"'"+
					" and OptionCode = '"+SqlEscape(strOptionCode)+"')";
				dsRtnData =  obj.GetDataSet(strSQL);

			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetOptionItem:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}

			return dsRtnData;
		}
		/// <summary>
		/// Returns all columns of every item under the option that the type and option code resolve
		/// to. An unknown pair compares against a NULL subquery result, so it yields no rows.
		/// </summary>
		public static DataSet GetOptionItem(string strTypeCode,string strOptionCode)
		{
			CDAL obj = null;

			DataSet dsRtnData = new DataSet();

			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;
				strSQL = "select * from BreqOptionItem where OptionID = (select OptionID from BreqOption where Typecode='" + SqlEscape(strTypeCode) +"' and optionCode = '" + SqlEscape(strOptionCode) + "')";
				dsRtnData =  obj.GetDataSet(strSQL);
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetOptionItem:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}

			return dsRtnData;
		}
		/// <summary>
		/// 按菜单获取子菜单描述
		/// </summary>
		public static string GetOptionItemDesc(string psTypeCode,string psOptionCode,string psItemCode)
		{
			CDAL obj = null;
			string strReturn = "";
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;


				string strSQL;
				strSQL = "select ItemCDesc as ItemDesc from BReqOptionItem_vw(nolock) where TypeCode=" + CUtility.Quote(psTypeCode) + "  and OptionCode=" + CUtility.Quote(psOptionCode) + " and ItemCode=" + CUtility.Quote(psItemCode);
				strReturn = obj.ExecString(strSQL);

			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetOptionItemDesc:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return strReturn;
	
		}

		/// <summary>
		/// 按子菜单代码获取报警代码与对应设备
		/// </summary>
		public static DataSet GetOptionItemInfo(string psTypeCode,string psOptionCode,string psItemCode)
		{
			// Joins option items to DataAssert where the asset id equals the item's ItemEDesc.
			// Each row returns the item's ItemCDesc as AlarmCode together with the asset id and
			// name.
			CDAL obj = null;

			DataSet dsRtnData = new DataSet();

			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;
				// The join is written in the comma-and-WHERE form, so an item whose ItemEDesc
				// matches no asset produces no row at all.
				strSQL = "select ItemCDesc as AlarmCode,ItemEDesc as TAssertId,AssertName as TAssertName from BreqOptionItem,DataAssert where DataAssert.AssertId=BreqOptionItem.ItemEDesc and ItemCode='" + SqlEscape(psItemCode) + "'";
				dsRtnData =  obj.GetDataSet(strSQL);
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetOptionItem:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}

			return dsRtnData;
		}

		/// <summary>
		/// Like the IrDA lookups, but the caller supplies the OptionID. It matches ItemCDesc and
		/// returns ItemCode; the OptionID is appended as unquoted digits.
		/// </summary>
		public static string GetSendIrDAStudy(int OptionID, string ItemCDesc)
		{
			CDAL obj = null;
			string strReturn = "";
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;


				string strSQL;
				strSQL = "select ItemCode  from BReqOptionItem(nolock) where OptionID=" + OptionID + "  and ItemCDesc=" + CUtility.Quote(ItemCDesc);
				strReturn = obj.ExecString(strSQL);

			}
			catch(Exception e)
			{
				// Failures are labelled GetOptionDesc, which is also the label of the
				// option-description lookup near the end.
				throw new Exception("CSysUtility.GetOptionDesc:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return strReturn;
	
		}

		/// <summary>
		/// 按按菜单得到当前选项代码
		/// </summary>
		public static string GetOptionSingleValue(string psTypeCode,string psOptionCode)
		{
			// Returns one ItemCode, aliased Value, for the type and option. There is no ORDER BY,
			// so when the option has several items the query does not fix which code ExecString
			// receives first.
			CDAL obj = null;
			string strReturn = "";
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;

				string strSQL;
				strSQL = "select "+
					" ItemCode as Value"+
					" from BReqOptionItem_vw(nolock)"+
					" where TypeCode=" + CUtility.Quote(psTypeCode) + 
					"  and OptionCode=" + CUtility.Quote(psOptionCode)
					;
				strReturn = obj.ExecString(strSQL);

			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetOptionItemDesc:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return strReturn;
	
		}

		/// <summary>
		/// 按菜单得到全部选项代码
		/// </summary>
		public static DataSet GetOptionMultipleValue(string psTypeCode,string psOptionCode)
		{
			CDAL obj = null;
			// Unlike the other DataSet readers, the DataSet is created inside try. If that throws,
			// the method returns nothing and only the wrapped exception leaves.
			DataSet dsRtnData = null;
			try
			{
				dsRtnData = new DataSet();
				obj = new CDAL();
				obj.CmdType = CmdType.Text;

				string strSQL;
				strSQL = "select "+
					" ItemCode as Value"+
					" from BReqOptionItem_vw(nolock)"+
					" where TypeCode=" + CUtility.Quote(psTypeCode) + 
					"  and OptionCode=" + CUtility.Quote(psOptionCode);
				// Every item code of the option comes back as one table with a single column named
				// Value.
				dsRtnData = obj.GetDataSet(strSQL);
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetOptionItemDesc:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return dsRtnData;
		}
		public static string GetSingleConfigValue(string psConfigCode)
		{
			// Reads ConfigValue for one config code. The UDP senders rely on this value for their
			// host:port lists.
			CDAL obj = null;
			string strReturn = "";
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;

				string strSQL;
				strSQL = "select "+
					" ConfigValue  from PubConfigValue(nolock)"+
					" where ConfigCode=" + CUtility.Quote(psConfigCode);
				// A code with no matching row yields whatever ExecString returns for an empty
				// result. The UDP methods then split that value.
				strReturn = obj.ExecString(strSQL);
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetSingleConfigValue:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return strReturn;	
		}
		/// <summary>
		/// Loads the config row by code, replaces its value and saves it back; a code with no row
		/// is added as a new row.
		/// </summary>
		public static void SetSingleConfigValue(string psConfigCode,string strValue)
		{
			CPubConfigValue obj = new CPubConfigValue();

			// On a miss only ConfigCode is set here, so the new row's other fields keep
			// CPubConfigValue's defaults.
			if(!obj.LoadbyCode(psConfigCode)) obj.ConfigCode = psConfigCode;
			obj.ConfigValue =  strValue;
			// No try/catch is used, so a failing Save reaches the caller unwrapped. Passing null
			// to Save follows the same convention as the exception log.
			obj.Save(null);
		}
		/// <summary>
		/// 按配置代码得到配置文本
		/// </summary>
		public static string GetSingleConfigText(string psConfigCode)
		{
			// Reads the ConfigText column of the same PubConfigValue row rather than ConfigValue.
			// Errors carry the GetSingleConfigValue label.
			CDAL obj = null;
			string strReturn = "";
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;

				string strSQL;
				strSQL = "select "+
					" ConfigText  from PubConfigValue(nolock)"+
					" where ConfigCode=" + CUtility.Quote(psConfigCode);
				strReturn = obj.ExecString(strSQL);

			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetSingleConfigValue:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return strReturn;
	
		}
		
		/// <summary>
		/// 绑定区域下拉
		/// </summary>
		/// <param name="drpList">下拉列表</param>
		/// <param name="psSelectedCode">选中区域代码</param>
		public static void BindAreaList(DropDownList drpList,string psSelectedCode,bool hasNull)
		{
			// The list is cleared first, so repeated binds replace the items instead of appending
			// to them.
			drpList.Items.Clear();
			if(hasNull)
			{
				ListItem objBlankItem = new ListItem();
				if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
					objBlankItem.Text = "--请选择--";
				else
					objBlankItem.Text = "--Select--";
				objBlankItem.Value = "NULL";
				// The placeholder is added before the area items, so it sits at index 0 and every
				// area index is shifted by one.
				drpList.Items.Add(objBlankItem);
			}
			drpList.Items.AddRange(CSysUtility.GetAreaList());
			// psSelectedCode must not be null, because Trim is called on it directly. A
			// whitespace-only code counts as empty and takes the default branch.
			if(psSelectedCode.Trim().Length > 0 && psSelectedCode != string.Empty)
			{
				for(int i=0;i<drpList.Items.Count;i++)
				{
					// Both sides are trimmed and upper-cased. " ab " matches an item valued "AB".
					// The loop does not break, so the last matching item wins.
					if(drpList.Items[i].Value.Trim().ToUpper() == psSelectedCode.Trim().ToUpper())
						drpList.SelectedIndex = i; 
				}
			}
			// With no code given, only an item whose value is exactly "BIZC-005" is marked Selected.
			else
			for(int i=0;i<drpList.Items.Count;i++)
			{
				if(drpList.Items[i].Value == "BIZC-005")
				{
					drpList.Items[i].Selected = true;
				}
				else
				{
					drpList.Items[i].Selected = false;
				}
			}
		}
		
		/// <summary>
		/// 绑定工厂下拉
		/// </summary>
		/// <param name="drpList">下拉列表</param>
		/// <param name="psAreaCode">区域代码</param>
		/// <param name="psFactoryCode">选中工厂代码</param>
		public static void BindFactoryList(DropDownList drpList,string psAreaCode,string psFactoryCode,bool hasNull)
		{
			// Same procedure as BindAreaList, but the items come from GetFactoryList for the given
			// area. The area code is passed straight into that query.
			drpList.Items.Clear();
			if(hasNull)
			{
				ListItem objBlankItem = new ListItem();
				if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
					objBlankItem.Text = "--请选择--";
				else
					objBlankItem.Text = "--Select--";
				objBlankItem.Value = "NULL";
				drpList.Items.Add(objBlankItem);
			}
			drpList.Items.AddRange(CSysUtility.GetFactoryList(psAreaCode));
			// psFactoryCode must be non-null for the same reason as in BindAreaList. The Trim
			// check decides between selecting a match and the default branch.
			if(psFactoryCode.Trim().Length > 0 && psFactoryCode != string.Empty)
			{
				for(int i=0;i<drpList.Items.Count;i++)
				{
					if(drpList.Items[i].Value.Trim().ToUpper() == psFactoryCode.Trim().ToUpper())
						drpList.SelectedIndex = i; 
				}
			}
			// With no code given, only an item whose value is exactly "INDIA" is marked Selected.
			else
			for(int i=0;i<drpList.Items.Count;i++)
			{
				if(drpList.Items[i].Value == "INDIA")
				{
					drpList.Items[i].Selected = true;
				}
				else
				{
					drpList.Items[i].Selected = false;
				}
			}
		}
		
		/// <summary>
		/// 按系统来源获取项目名称
		/// </summary>
		public static ListItem[] GetProjectList(string psSysType)
		{
			// Lists the projects of one system type, with Text=CName and Value=Code. These values
			// are not trimmed, unlike the lists further down.
			CDAL obj = null;
			ListItem[] objTemp = null;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;

                strSQL = "select "+
					" Code,CName "+
					" from BProjectName"+
					" where SysType="+CUtility.Quote(psSysType);

				DataSet ds = obj.GetDataSet(strSQL);
				int nLen = ds.Tables[0].Rows.Count;
				objTemp = new ListItem[nLen];
				for(int i = 0;i < nLen;i++)
				{
					ListItem it = new ListItem();
					it.Text = ds.Tables[0].Rows[i]["CName"].ToString();
					it.Value = ds.Tables[0].Rows[i]["Code"].ToString();
					objTemp[i] = it;
				}
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetProjectList:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return objTemp;
		}
		
				/// <summary>
		/// 获取全部项目名称（按系统来源排序）
		/// </summary>
		public static ListItem[] GetProjectList()
		{
			// Lists all projects ordered by SysType, so projects of the same system type appear
			// together in the result.
			CDAL obj = null;
			ListItem[] objTemp = null;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;
				strSQL = "select Code,CName from BProjectName order by SysType";
				DataSet ds = obj.GetDataSet(strSQL);
				int nLen = ds.Tables[0].Rows.Count;
				objTemp = new ListItem[nLen];
				for(int i = 0;i < nLen;i++)
				{
					ListItem it = new ListItem();
					it.Text = ds.Tables[0].Rows[i]["CName"].ToString();
					it.Value = ds.Tables[0].Rows[i]["Code"].ToString();
					objTemp[i] = it;
				}
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetProjectList:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return objTemp;
		}
		public static void FillDDL2(DropDownList pddl,string psSQL,bool pbWithBlank)
		{
			// A data reader streams the rows directly into the control instead of building a
			// DataSet first.
			IDataReader dr;

			//获取ds
			CDAL objDAL = new CDAL();
			objDAL.CmdType = CmdType.Text;

			// psSQL is executed as given and must return the value in column 0 and the text in
			// column 1. For example, "select DeptCode,DeptName ..." gives Value=DeptCode.
			dr = objDAL.ExecReader(psSQL);
    
			//fill ddl
			pddl.Items.Clear();
			// The placeholder goes in before any data row, so it is index 0, with the Value "NULL"
			// and text in the session language.
			if (pbWithBlank)
			{
				ListItem objBlankItem = new ListItem();
				if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
					objBlankItem.Text = "--请选择--";
				else
					objBlankItem.Text = "--Select--";
				objBlankItem.Value = "NULL";
				pddl.Items.Add(objBlankItem);
			}
        
			while(dr.Read())
			{
				ListItem objTemp = new ListItem();

				// Both cells are trimmed, so padded fixed-width codes compare equal to their
				// unpadded form when the value is looked up later.
				objTemp.Value = dr[0].ToString().Trim();
				objTemp.Text = dr[1].ToString().Trim();
            
				pddl.Items.Add(objTemp);
			}

			// The reader is closed and disposed before the connection is closed.
			dr.Close();
			dr.Dispose();
			objDAL.CloseConn();
		}

		
		
		/// <summary>
		/// Same reader loop as FillDDL2, with column 0 as value and column 1 as text, but for a
		/// ListBox and without any placeholder item.
		/// </summary>
		public static void FillListBox(ListBox olst,string psSQL)
		{
			IDataReader dr;
    
			//获取ds
			CDAL objDAL = new CDAL();
			objDAL.CmdType = CmdType.Text;

			dr = objDAL.ExecReader(psSQL);
    
			//fill olst
			olst.Items.Clear();

			while(dr.Read())
			{
				ListItem objTemp = new ListItem();

				objTemp.Value = dr[0].ToString().Trim();
				objTemp.Text = dr[1].ToString().Trim();
            
				olst.Items.Add(objTemp);
			}

			dr.Close();
			dr.Dispose();
			objDAL.CloseConn();
		}


		/// <summary>
		/// 根据系统来源验证是否为成员
		/// </summary>
		/// <returns>是成员：true</returns>
		public static bool IsSysTypeMember(string psSysType,string psProjectCode)
		{
			// A project is a member when at least one BProjectName row has both the given system
			// type and the given code.
			CDAL obj = null;
			bool bIsMember = false;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;
				strSQL = "select count(1) from BProjectName where SysType="+CUtility.Quote(psSysType)+" and Code="+CUtility.Quote(psProjectCode);
				
				// Any positive count, for example 1 or 3, gives true, and 0 gives false.
				if(obj.ExecInt(strSQL)>0)
					bIsMember = true;
				else
					bIsMember = false;
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.IsSysTypeMember:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return bIsMember;
		}

		
		
		/// <summary>
		/// 验证是否为系统管理员
		/// </summary>
		/// <returns>是：true</returns>
		public static bool IsSysAdmin(string sEmpCode)
		{
			// Checks for a role assignment linking the user to the role whose Name is literally
			// 'System Administrator'. The comparison is on the role name, not a role id.
			CDAL obj = null;
			bool bReturn = false;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;
			
				strSQL ="select count(1) from pubRoleUser inner join pubRole on pubRoleUser.RoleID=pubRole.RoleID";
				strSQL = strSQL + " where pubRole.Name='System Administrator' and pubRoleUser.UserID=" + CUtility.Quote(sEmpCode);
				// Convert.ToBoolean on an int is true for any nonzero count, so two matching
				// assignments still give true.
				bReturn = Convert.ToBoolean(obj.ExecInt(strSQL));

			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.IsSysAdmin"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return bReturn;
		}

		/// <summary>
		/// 按Option填充下拉列表
		/// </summary>
		public static void FillDDL(ref DropDownList pddl,string psTypeCode,string psOptionCode,bool pbWithBlank)
		{
			// Through ref the caller's variable could be replaced, but this method only changes
			// the items of the list it was given.
			pddl.Items.Clear();
			if(pbWithBlank)
			{
				// The blank item added from "" has empty text and empty value, unlike the
				// "NULL"-valued placeholder the other fillers add.
				pddl.Items.Add("");
			}
			ListItem [] tmpOption;
			tmpOption=GetOptionItems(psTypeCode,psOptionCode);
			// GetOptionItems never returns null on success. An exception inside it propagates
			// before the loop, leaving the list cleared and perhaps holding just the blank item.
			foreach(ListItem item in tmpOption)
			{
				pddl.Items.Add(item);
			}
		}

		public static void GetAssertDDLBind(DropDownList ddl,bool IsDefault,string devTypeID)
		{
			// Fills the drop-down with the assets of one asset type, with AssertID as value and
			// AssertName as text, through FillDDL2.
			FillDDL2(ddl, "select AssertID,AssertName from DataAssert(nolock) where AssertTypeID=" + CUtility.Quote(devTypeID), IsDefault);
		}

		#region 新绑定从资料库读取
		
		public static string NotesAddDate(string sEmpCode)
		{
			// Returns the CreaDate of the employee's notes row with DoType 'ADD' and STATUSID 1,
			// as text. Its format depends on how ExecString converts the date.
			CDAL obj = null;
			string strReturn = "";
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;
			
				strSQL = "SELECT CreaDate FROM  ReqNotesDetail WHERE (EmpNo = '" + SqlEscape(sEmpCode) +"') AND (DoType = 'ADD') AND (STATUSID=1)";
				strReturn = obj.ExecString(strSQL);

			}
			catch(Exception e)
			{
				// Failures carry the label ExistNotesRecord rather than this method's name.
				throw new Exception("CSysUtility.ExistNotesRecord"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return strReturn;
		}

		#endregion		
		/// <summary>
		/// 按部门查找员工
		/// </summary>
		/// <param name="strDeptID">部门ID</param>
		/// <returns></returns>
		public static ListItem[] GetEmpItems(string strDeptID)
		{
			// Lists employees of one department whose status is not 'false'. The session language
			// picks EmpName or EmpEName, and the chosen column is aliased "name".
			CDAL obj = null;
			ListItem[] objTemp = null;
			string strSQL="";
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				
				if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
				{
					strSQL = "select EmpNO,EmpName as name";
				strSQL+=" from Bemployee_VW where status<>'false' and DeptID='"+SqlEscape(strDeptID)+"'";
				}
				else
				{
					strSQL = "select EmpNO,EmpEName as name";
					strSQL+=" from Bemployee_VW where status<>'false' and DeptID='"+SqlEscape(strDeptID)+"'";
				
				}
				DataSet ds = obj.GetDataSet(strSQL);
				int nLen = ds.Tables[0].Rows.Count;
				// Value is EmpNO and Text is the name. Neither is trimmed, unlike the department
				// and device lists that follow.
				objTemp = new ListItem[nLen];
				for(int i = 0;i < nLen;i++)
				{
					ListItem it = new ListItem();

					it.Text = ds.Tables[0].Rows[i]["name"].ToString();
					it.Value = ds.Tables[0].Rows[i]["EmpNO"].ToString();

					objTemp[i] = it;
				}
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetEmpItems:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return objTemp;
		}

		/// <summary>
		/// 获取全部部门
		/// </summary>
		public static ListItem[] GetALLDept()
		{
			// The array form of the department query used by the drop-down overload of GetALLDept.
			// Here the codes and names are trimmed.
			CDAL obj = null;
			ListItem[] objTemp = null;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				
				string strSQL;
				if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
					strSQL = "select DeptCode,CnName as DeptName from Department(nolock)";
				else
					strSQL = "select DeptCode,EnName as DeptName from Department(nolock)";
				DataSet ds = obj.GetDataSet(strSQL);
				int nLen = ds.Tables[0].Rows.Count;
				objTemp = new ListItem[nLen];
				for(int i = 0;i < nLen;i++)
				{
					ListItem it = new ListItem();
					it.Text = ds.Tables[0].Rows[i]["DeptName"].ToString().Trim();
					it.Value = ds.Tables[0].Rows[i]["DeptCode"].ToString().Trim();
					objTemp[i] = it;
				}
			}
			catch(Exception e)
			{
				// The label reads GetDeviceType, so department failures share that prefix with the
				// device queries.
				throw new Exception("CSysUtility.GetDeviceType:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return objTemp;
		}

		/// <summary>
		/// 获取全部选项类型
		/// </summary>
		public static ListItem[] GetALLOptionType()
		{
			// Lists every option type, with Code as value and Name as text. It does not depend on
			// the session language.
			CDAL obj = null;
			ListItem[] objTemp = null;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				
				string strSQL;
				strSQL = "select Code,Name from BReqOptionType(nolock)";
				DataSet ds = obj.GetDataSet(strSQL);
				int nLen = ds.Tables[0].Rows.Count;
				objTemp = new ListItem[nLen];
				for(int i = 0;i < nLen;i++)
				{
					ListItem it = new ListItem();
					it.Text = ds.Tables[0].Rows[i]["Name"].ToString().Trim();
					it.Value = ds.Tables[0].Rows[i]["Code"].ToString().Trim();
					objTemp[i] = it;
				}
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetALLOptionType:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return objTemp;
		}

		//获取报警用户
		public static ListItem[] GetAlarmUserId()
		{
			// Lists alarm users with UserID as value and a first name chosen by session language,
			// CFirstName or EFirstName, aliased FirstName.
			CDAL obj = null;
			ListItem[] objTemp = null;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				
				string strSQL;
				if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
					strSQL = "select UserID,CFirstName as FirstName from AlarmUser_vw(nolock)";
				else
					strSQL = "select UserID,EFirstName as FirstName from AlarmUser_vw(nolock)";
				DataSet ds = obj.GetDataSet(strSQL);
				int nLen = ds.Tables[0].Rows.Count;
				objTemp = new ListItem[nLen];
				for(int i = 0;i < nLen;i++)
				{
					ListItem it = new ListItem();
					it.Text = ds.Tables[0].Rows[i]["FirstName"].ToString().Trim();
					it.Value = ds.Tables[0].Rows[i]["UserID"].ToString().Trim();
					objTemp[i] = it;
				}
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetDeviceType:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return objTemp;
		}

		/// <summary>
		/// 得到设备的类型值与显示值集合
		/// </summary>
		public static ListItem[] GetDeviceType()
		{
			// Device-type items use DeviceCode as the value. GetDeviceType2 below differs only in
			// using DeviceTypeID.
			CDAL obj = null;
			ListItem[] objTemp = null;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				
				string strSQL;
				if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
					strSQL = "select DeviceCode,DeviceTypeCName as DeviceTypeName from DeviceType(nolock)";
				else
					strSQL = "select DeviceCode,DeviceTypeEName as DeviceTypeName from DeviceType(nolock)";
				DataSet ds = obj.GetDataSet(strSQL);
				int nLen = ds.Tables[0].Rows.Count;
				objTemp = new ListItem[nLen];
				for(int i = 0;i < nLen;i++)
				{
					ListItem it = new ListItem();
					it.Text = ds.Tables[0].Rows[i]["DeviceTypeName"].ToString().Trim();
					it.Value = ds.Tables[0].Rows[i]["DeviceCode"].ToString().Trim();
					objTemp[i] = it;
				}
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetDeviceType:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return objTemp;
		}
		public static ListItem[] GetDeviceType2()
		{
			// Same as GetDeviceType, except the value is DeviceTypeID. A control bound with one
			// cannot be matched against codes produced by the other.
			CDAL obj = null;
			ListItem[] objTemp = null;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				
				string strSQL;
				if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
					strSQL = "select DeviceTypeID,DeviceTypeCName as DeviceTypeName from DeviceType(nolock)";
				else
					strSQL = "select DeviceTypeID,DeviceTypeEName as DeviceTypeName from DeviceType(nolock)";
				DataSet ds = obj.GetDataSet(strSQL);
				int nLen = ds.Tables[0].Rows.Count;
				objTemp = new ListItem[nLen];
				for(int i = 0;i < nLen;i++)
				{
					ListItem it = new ListItem();
					it.Text = ds.Tables[0].Rows[i]["DeviceTypeName"].ToString().Trim();
					it.Value = ds.Tables[0].Rows[i]["DeviceTypeID"].ToString().Trim();
					objTemp[i] = it;
				}
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetDeviceType2:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return objTemp;
		}

		public static DataSet GetAssertType()
		{
			// Returns the raw DeviceType table with the id, the code and both names.
			CDAL obj = null;			
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				
				string strSQL;				
				strSQL = "select DeviceTypeID,DeviceCode,DeviceTypeCName,DeviceTypeEName from DeviceType(nolock)";				
				// The return happens inside try. The finally block still closes the connection
				// before the DataSet reaches the caller, after GetDataSet has filled it.
				return obj.GetDataSet(strSQL);				
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetDeviceType:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}			
		}

		/// <summary>
		/// 按显示模式得到设备的类型值与显示值集合
		/// </summary>
		public static ListItem[] GetDeviceTypeByIsShow(string strIsShowMode)
		{
			// Filters device types by one display flag. The mode names must match exactly,
			// including case, so "listm" falls to the default branch.
			CDAL obj = null;
			ListItem[] objTemp = null;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				
				string strSQL;
				if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
					strSQL = "select DeviceCode,DeviceTypeCName as DeviceTypeName from DeviceType(nolock)";
				else
					strSQL = "select DeviceCode,DeviceTypeEName as DeviceTypeName from DeviceType(nolock)";
				
				string strWhere;
				strWhere = "";
				switch(strIsShowMode)
				{
					case "GaugeM":
						strWhere = " where IsGaugeM='true'";
						break;
					case "ListM":
						strWhere = " where IsListM='true'";
						break;
					case "ControlM":
						strWhere = " where IsControlM='true'";
						break;
					default:
						// For an unknown mode, the condition 1>2 is never true, so the method
						// returns an empty array instead of every device type.
						strWhere = " where 1>2";
						break;
				}
				// The WHERE text is appended after the table hint, for example "... from
				// DeviceType(nolock) where IsGaugeM='true'".
				strSQL = strSQL + strWhere;

				DataSet ds = obj.GetDataSet(strSQL);
				int nLen = ds.Tables[0].Rows.Count;
				objTemp = new ListItem[nLen];
				for(int i = 0;i < nLen;i++)
				{
					ListItem it = new ListItem();
					it.Text = ds.Tables[0].Rows[i]["DeviceTypeName"].ToString().Trim();
					it.Value = ds.Tables[0].Rows[i]["DeviceCode"].ToString().Trim();
					objTemp[i] = it;
				}
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetDeviceType:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return objTemp;
		}


		/// <summary>
		/// 得到区域的类型值与显示值集合
		/// </summary>
		public static ListItem[] GetAreaList()
		{
			// Supplies the area items that BindAreaList appends after its optional placeholder.
			// Codes and names are trimmed.
			CDAL obj = null;
			ListItem[] objTemp = null;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				
				string strSQL;
				if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
					strSQL = "select AreaCode,AreaCName as AreaName from BArea(nolock)";
				else
					strSQL = "select AreaCode,AreaEName as AreaName from BArea(nolock)";
				DataSet ds = obj.GetDataSet(strSQL);
				int nLen = ds.Tables[0].Rows.Count;
				objTemp = new ListItem[nLen];
				for(int i = 0;i < nLen;i++)
				{
					ListItem it = new ListItem();
					it.Text = ds.Tables[0].Rows[i]["AreaName"].ToString().Trim();
					it.Value = ds.Tables[0].Rows[i]["AreaCode"].ToString().Trim();
					objTemp[i] = it;
				}
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetAreaList:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return objTemp;
		}
		
		/// <summary>
		/// 按区域代码获取区域名
		/// </summary>
		public static string GetAreaName(string psAreaCode)
		{
			// Returns one area's name in the session language, as a single string through
			// ExecString.
			CDAL obj = null;
			string strReturn = "";
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;
				if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
					strSQL = "select AreaCName as AreaName from BArea(nolock) where AreaCode=" + CUtility.Quote(psAreaCode);
				else
					strSQL = "select AreaEName as AreaName from BArea(nolock) where AreaCode=" + CUtility.Quote(psAreaCode);
				strReturn = obj.ExecString(strSQL);
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetAreaName:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return strReturn;
		}
		/// <summary>
		/// 按区域代码获取工厂名
		/// </summary>
		public static ListItem[] GetFactoryList(string psAreaCode)
		{
			// Always uses the English factory name, FactoryEName, whatever the session language.
			// BindFactoryList shows these items.
			CDAL obj = null;
			ListItem[] objTemp = null;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;
				strSQL = "select FactoryCode,FactoryEName as FactoryName from BFactory(nolock) where AreaCode=" + CUtility.Quote(psAreaCode);

				DataSet ds = obj.GetDataSet(strSQL);
				int nLen = ds.Tables[0].Rows.Count;
				objTemp = new ListItem[nLen];
				for(int i = 0;i < nLen;i++)
				{
					ListItem it = new ListItem();
					it.Text = ds.Tables[0].Rows[i]["FactoryName"].ToString().Trim();
					it.Value = ds.Tables[0].Rows[i]["FactoryCode"].ToString().Trim();
					objTemp[i] = it;
				}
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetFactoryList:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return objTemp;
		}
		
		/// <summary>
		/// 按区域和工厂代码获取工厂名
		/// </summary>
		public static string GetFactoryName(string psAreaCode,string psFactoryCode)
		{
			// Both the area and the factory code must match. The session language picks
			// FactoryCName or FactoryEName.
			CDAL obj = null;
			string strReturn = "";
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;
				if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
					strSQL = "select FactoryCName as AreaName from BFactory(nolock) where AreaCode=" + CUtility.Quote(psAreaCode) + "  and FactoryCode=" + CUtility.Quote(psFactoryCode);
				else
					strSQL = "select FactoryEName as AreaName from BFactory(nolock) where AreaCode=" + CUtility.Quote(psAreaCode) + "  and FactoryCode=" + CUtility.Quote(psFactoryCode);
				strReturn = obj.ExecString(strSQL);
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetFactoryName:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return strReturn;
		}
		/// <summary>
		/// 需求类型
		/// </summary>
		public static ListItem[] GetReqTypeList()
		{
			// Only request types with Enabled = 1 are listed, with ReqCode as value and the
			// language-chosen description as text.
			CDAL obj = null;
			ListItem[] objTemp = null;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
				string strSQL;
				if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
					strSQL = "select ReqCode,ReqCDesc as ReqDesc from BRequestType(nolock) where Enabled =1 ";
				else
					strSQL = "select ReqCode,ReqEDesc as ReqDesc from BRequestType(nolock) where Enabled =1";
				DataSet ds = obj.GetDataSet(strSQL);
				int nLen = ds.Tables[0].Rows.Count;
				objTemp = new ListItem[nLen];
				for(int i = 0;i < nLen;i++)
				{
					ListItem it = new ListItem();
					it.Text = ds.Tables[0].Rows[i]["ReqDesc"].ToString();
					it.Value = ds.Tables[0].Rows[i]["ReqCode"].ToString();
					objTemp[i] = it;
				}
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetOptionItems:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return objTemp;
		}

		/// <summary>
		/// 通过需求类型代码，得到选项菜单列表。
		/// </summary>
		public static ListItem[] GetOptionList(string psTypeCode)
		{
			// Lists the options defined under one type, with OptionCode as value and the
			// language-chosen OptionDesc as text.
			CDAL obj = null;
			ListItem[] objTemp = null;
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
          
				string strSQL;

				if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
					strSQL = "select OptionCode,OptionCDesc as OptionDesc from BReqOption(nolock) where TypeCode=" + CUtility.Quote(psTypeCode);
				else
					strSQL = "select OptionCode,OptionEDesc as OptionDesc from BReqOption(nolock) where TypeCode=" + CUtility.Quote(psTypeCode);

				DataSet ds = obj.GetDataSet(strSQL);
				int nLen = ds.Tables[0].Rows.Count;
				objTemp = new ListItem[nLen];
				for(int i = 0;i < nLen;i++)
				{
					ListItem it = new ListItem();
					it.Text = ds.Tables[0].Rows[i]["OptionDesc"].ToString();
					it.Value = ds.Tables[0].Rows[i]["OptionCode"].ToString();
					objTemp[i] = it;
				}
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetOptionItems:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return objTemp;
		}

		/// <summary>
		/// 通过需求类型代码，选项代码，查出选项描述
		/// </summary>
		public static string GetOptionDesc(string psTypeCode,string psOptionCode)
		{
			// Returns a single option's description in the session language, chosen by both type
			// and option code.
			CDAL obj = null;
			string strReturn = "";
			try
			{
				obj = new CDAL();
				obj.CmdType = CmdType.Text;
          
				string strSQL;
				if (((System.Web.HttpContext.Current.Session["LANGUAGE"]!=null) && (System.Web.HttpContext.Current.Session["LANGUAGE"].ToString()=="zh-tw")))
					strSQL = "select OptionCDesc as OptionDesc from BReqOption(nolock) where TypeCode=" + CUtility.Quote(psTypeCode) +  "  and OptionCode=" + CUtility.Quote(psOptionCode);
				else
					strSQL = "select OptionEDesc as OptionDesc from BReqOption(nolock) where TypeCode=" + CUtility.Quote(psTypeCode) +  "  and OptionCode=" + CUtility.Quote(psOptionCode);
				strReturn = obj.ExecString(strSQL);
			}
			catch(Exception e)
			{
				throw new Exception("CSysUtility.GetOptionDesc:"+e.Message);
			}
			finally
			{
				obj.CloseConn();
			}
			return strReturn;
		}

		/// <summary>
		/// 转义SQL字符串中的单引号
		/// </summary>
		private static string SqlEscape(string psValue)
		{
			// A null value becomes an empty string, so the surrounding quotes produce the literal
			// '' in the SQL.
			if(psValue == null)
				return "";
			// Each single quote is doubled, so a'b becomes a''b, which the quoted SQL literal
			// reads back as a'b.
			return psValue.Replace("'","''");
		}
	}
}
