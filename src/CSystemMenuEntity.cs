/*
 * Holds one menu row's fields plus in-memory state flags, fills them from a data reader and writes
 * them back through stored procedures. A new object starts flagged as newly added with empty
 * strings. DataFromSource clears both flags and copies a row, so a loaded object later saves as an
 * edit. Save picks insert, edit or delete from IsNewAdded and IsDeleted. It can run on a caller's
 * data access object, and it closes only a connection it opened itself.
 */
using System;
namespace SystemBase
{
	
	#region CSystemMenuEntity
	[Serializable()]
	public class CSystemMenuEntity
	{
		#region Define private member
		private int			m_SeqNO;
		private string		m_FatherMenu;
		private string		m_CaptionCHS;
		private string		m_CaptionEN;
		private string		m_CaptionCode;
		private int			m_NodeLevel;
		private int			m_OrderNo;
		private bool		m_Visible;
		private bool		m_NewWindow;
		private bool		m_HaveChildMenu;
		private string		m_TargetUrl;
		private string		m_ImageUrl;
		private string		m_DetailUrl;
		/// <summary>
		/// Not read from its own column: DataFromSource sets it equal to SeqNO, and Save sends it
		/// as a separate argument.
		/// </summary>
		private int			m_NewCode;
		#endregion
		#region Property Get/Set

		public int SeqNO
		{
			get { return m_SeqNO;}
			set	{m_SeqNO = value;}
		}
		
		public string FatherMenu
		{
			get { return m_FatherMenu;}
			set	{m_FatherMenu = value;}
		}
				
		public string CaptionCHS
		{
			get { return m_CaptionCHS;}
			set	{m_CaptionCHS = value;}
		}
		
		public string CaptionEN
		{
			get { return m_CaptionEN;}
			set	{m_CaptionEN = value;}
		}
		
		public string CaptionCode
		{
			get { return m_CaptionCode;}
			set	{m_CaptionCode = value;}
		}
		
		public int NodeLevel
		{
			get { return m_NodeLevel;}
			set	{m_NodeLevel = value;}
		}
		
		
		public int OrderNo
		{
			get { return m_OrderNo;}
			set	{m_OrderNo = value;}
		}
		
		public bool Visible
		{
			get { return m_Visible;}
			set	{m_Visible = value;}
		}
		
		public bool NewWindow
		{
			get { return m_NewWindow;}
			set	{m_NewWindow = value;}
		}
		
		public bool HaveChildMenu
		{
			get { return m_HaveChildMenu;}
			set	{m_HaveChildMenu = value;}
		}
		
		public string TargetUrl
		{
			get { return m_TargetUrl;}
			set	{m_TargetUrl = value;}
		}
		
		public string ImageUrl
		{
			get { return m_ImageUrl;}
			set	{m_ImageUrl = value;}
		}
		
		public int NewCode
		{
			get { return m_NewCode;}
			set	{m_NewCode = value;}
		}
		
		public string DetailUrl
		{
			get { return m_DetailUrl;}
			set	{m_DetailUrl = value;}
		}
		#endregion
		#region Define private member
		private bool m_IsNewAdded;
		private bool m_IsDeleted;
		/// <summary>
		/// Neither the constructor nor DataFromSource sets this, so it stays 0 until a caller
		/// assigns it; Copy carries it over.
		/// </summary>
		private int  m_AddedOrderNo;

		public bool IsNewAdded
		{
			get{ return m_IsNewAdded;}
			set{ m_IsNewAdded = value;}
		}
		public bool IsDeleted
		{
			get{ return m_IsDeleted;}
			set{ m_IsDeleted = value;}
		}
		public int AddedOrderNo
		{
			get{ return m_AddedOrderNo;}
			set{ m_AddedOrderNo = value;}
		}
		#endregion
		
		/// <summary>
		/// Only stored and carried over by Copy; neither Save nor DataFromSource reads it.
		/// </summary>
		private string m_CallerLanguage;

		public string CallerLanguage
		{
			get{ return m_CallerLanguage;}
			set{ m_CallerLanguage=value;}
		}
		public static readonly string ClassName = "CSystemMenuEntity";
		
		/// <summary>
		/// Strings start empty rather than null. Numbers and flags keep their type defaults, so a
		/// fresh menu has SeqNO 0.
		/// </summary>
		public CSystemMenuEntity()
		{
			SetDefaultValue();
		}
		#region Public method and functions
		/// <summary>
		/// The constructor's defaults are all overwritten here, so the copy keeps the source's
		/// IsNewAdded and IsDeleted state instead of looking new.
		/// </summary>
		public CSystemMenuEntity Copy()
		{
			CSystemMenuEntity oMenu = new CSystemMenuEntity();
			oMenu.SeqNO					= this.m_SeqNO;
			oMenu.FatherMenu			= this.m_FatherMenu;
			oMenu.CaptionCHS			= this.m_CaptionCHS;
			oMenu.CaptionEN				= this.m_CaptionEN;
			oMenu.CaptionCode			= this.m_CaptionCode;
			oMenu.NodeLevel				= this.m_NodeLevel;
			oMenu.OrderNo				= this.m_OrderNo;
			oMenu.Visible				= this.m_Visible;
			oMenu.NewWindow				= this.m_NewWindow;
			oMenu.HaveChildMenu			= this.m_HaveChildMenu;
			oMenu.TargetUrl				= this.m_TargetUrl;
			oMenu.ImageUrl				= this.m_ImageUrl;
			oMenu.DetailUrl				= this.m_DetailUrl;
			oMenu.NewCode				= this.m_NewCode;

			

			oMenu.IsNewAdded			= this.m_IsNewAdded;
			oMenu.IsDeleted				= this.m_IsDeleted;
			oMenu.AddedOrderNo			= this.m_AddedOrderNo;
			oMenu.CallerLanguage		= this.m_CallerLanguage;

			return oMenu;
		}
        /// <summary>
        /// Four cases. If the item is new and deleted, it returns true with no database call. If it
        /// is new and kept, it sends NEW. If it was loaded and deleted, it sends DELETE. If it was
        /// loaded and kept, it sends EDIT. It returns true or throws, never false.
        /// </summary>
        public bool Save(PelbeRiaDal.CDAL poDAL)
        {
            string cmdType = "";
            if (this.IsNewAdded)
            {
                if (this.IsDeleted) // Deleted from collection
                {
                    return true;
                }
                else
                {
                    cmdType = "NEW";
                }
            }
            else
            {
                if (this.IsDeleted) // Deleted from collection
                {
                    cmdType = "DELETE";
                }
                else
                {
                    cmdType = "EDIT";
                }
            }
            // Edit and delete find the row by SeqNO, so the default 0 of a never-loaded object is
            // rejected before any connection is created.
            if(cmdType != "NEW") // Edit or Delete, SeqNo must not be empty.
            {
                if(m_SeqNO == 0)
                {
                    throw new Exception(ClassName + ".Save:SeqNO can not be empty.");
                }
            }
			
            
            // A null poDAL gets a private connection that is closed on both the success and error
            // paths. A passed-in one is left open, so several saves can run on it in turn.
            PelbeRiaDal.CDAL oDal;
            if (poDAL == null)
            {
                oDal = new PelbeRiaDal.CDAL();
            }
            else
            {
                oDal = poDAL;
            }
            try
            {
                if (cmdType == "DELETE")
                {
                    // This also changes CmdType on a caller's shared object, which stays in stored
                    // procedure mode afterwards.
                    oDal.CmdType = PelbeRiaDal.CmdType.StoredProcedure;
                    oDal.ExecNonQuery("SystemMenuSelDel_sp",
						"'" + "zh-tw" + "'",
						"'DELETE'",
						m_SeqNO);
                    
                }
                else
                {
                    
                                    
                    oDal.CmdType = PelbeRiaDal.CmdType.StoredProcedure;
                    // Arguments go by position and must follow the procedure's parameter order.
                    // Both captions get an N in front of their ToSQL text, and the three flags go
                    // through BoolToInt.
                    oDal.ExecNonQuery("SystemMenuNewEdt_sp",
						"'" + "zh-tw" + "'",
						cmdType,
						m_SeqNO,
						PelbeRiaDal.CUtility.ToSQL(m_FatherMenu ,"STRING"),
						"N" + PelbeRiaDal.CUtility.ToSQL(m_CaptionCHS ,"STRING"),
						"N" + PelbeRiaDal.CUtility.ToSQL(m_CaptionEN ,"STRING"),
						PelbeRiaDal.CUtility.ToSQL(m_CaptionCode ,"STRING"),
						m_NodeLevel,
						m_OrderNo,
						PelbeRiaDal.CUtility.BoolToInt(m_Visible),
						PelbeRiaDal.CUtility.BoolToInt(m_NewWindow),
						PelbeRiaDal.CUtility.BoolToInt(m_HaveChildMenu),
						PelbeRiaDal.CUtility.ToSQL(m_TargetUrl ,"STRING"),
						PelbeRiaDal.CUtility.ToSQL(m_ImageUrl ,"STRING"),
						m_NewCode,
						PelbeRiaDal.CUtility.ToSQL(m_DetailUrl ,"STRING"));
                    
                }
                
                if (poDAL == null)
                {
                    oDal.CloseConn();
                }
                return true;
            }
            catch (Exception err)
            {
                if (poDAL == null)
                {
                    oDal.CloseConn();
                }
                // Only the inner message is kept, prefixed with the class and method name; the
                // original exception object is not attached.
                throw new Exception(ClassName + ".Save:" + err.Message);
            }
        }
		#endregion
		
		#region Private method
		/// <summary>
		/// Marking the object as new makes a later Save send NEW unless DataFromSource runs first.
		/// </summary>
		private void SetDefaultValue()
		{
			m_IsNewAdded			= true;
			m_IsDeleted				= false;
			m_FatherMenu			= "";
			m_CaptionCHS			= "";
			m_CaptionEN				= "";
			m_CaptionCode			= "";
			m_TargetUrl				= "";
			m_ImageUrl				= "";
			m_DetailUrl				= "";
		}
		#endregion

		
		#region For source 
		/// <summary>
		/// Each column is read by name. DBNull becomes 0, false or an empty string, and text is
		/// trimmed. For example, a row with SeqNO 12 and a NULL Visible gives SeqNO 12, NewCode 12
		/// and Visible false.
		/// </summary>
		public void DataFromSource(System.Data.IDataReader pdr)
		{
			m_IsNewAdded	= false;
			m_IsDeleted		= false;
			m_SeqNO					= System.Convert.ToInt32( pdr["SeqNO"] == System.DBNull.Value ? 0 : pdr["SeqNO"] );
			m_FatherMenu			= (pdr["FatherMenu"] == System.DBNull.Value) ? string.Empty : pdr["FatherMenu"].ToString().Trim();
			m_CaptionCHS			= (pdr["CaptionCHS"] == System.DBNull.Value) ? string.Empty : pdr["CaptionCHS"].ToString().Trim();
			m_CaptionEN				= (pdr["CaptionEN"] == System.DBNull.Value) ? string.Empty : pdr["CaptionEN"].ToString().Trim();
			m_CaptionCode			= (pdr["CaptionCode"] == System.DBNull.Value) ? string.Empty : pdr["CaptionCode"].ToString().Trim();
			m_NodeLevel				= System.Convert.ToInt32( pdr["NodeLevel"] == System.DBNull.Value ? 0 : pdr["NodeLevel"] );
			m_OrderNo				= System.Convert.ToInt32( pdr["OrderNo"] == System.DBNull.Value ? 0 : pdr["OrderNo"] );
			// Convert.ToBoolean maps any nonzero number to true. The 0 substituted for DBNull
			// gives false.
			m_Visible				= System.Convert.ToBoolean( pdr["Visible"] == System.DBNull.Value ? 0 : pdr["Visible"]  );
			m_NewWindow				= System.Convert.ToBoolean( pdr["NewWindow"] == System.DBNull.Value ? 0 : pdr["NewWindow"]  );
			m_HaveChildMenu			= System.Convert.ToBoolean( pdr["HaveChildMenu"] == System.DBNull.Value ? 0 : pdr["HaveChildMenu"]  );
			m_TargetUrl				= (pdr["TargetUrl"] == System.DBNull.Value) ? string.Empty : pdr["TargetUrl"].ToString().Trim();
			m_ImageUrl				= (pdr["ImageUrl"] == System.DBNull.Value) ? string.Empty : pdr["ImageUrl"].ToString().Trim();
			// Copies the SeqNO just read, so this must stay after the SeqNO line.
			m_NewCode				= m_SeqNO;
			m_DetailUrl				= (pdr["DetailUrl"] == System.DBNull.Value) ? string.Empty : pdr["DetailUrl"].ToString().Trim();
		}
		#endregion
	}
	#endregion
	
}
