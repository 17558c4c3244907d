/*
 * Holds one system-difference record along with two flags, IsNewAdded and IsDeleted, which decide
 * what Save writes. A new instance starts as new and not deleted, with empty strings.
 * DataFromSource marks the instance as existing and copies the key into NewCode. Save turns the
 * flag pair into a mode and calls either the delete procedure or the insert/edit procedure,
 * optionally on a CDAL the caller shares.
 */
using System;
using System.Data;         
using PelbeRiaDal;  
using System.Xml.Serialization;    


namespace SystemBase
{ 
	[Serializable]
    public class CSystemDifferenceEntity 
    {
		
#region Constructors
		
        public CSystemDifferenceEntity()
        {
            SetDefaultValue();
        }
		
#endregion 

#region Public Methods

       /// <summary>
       /// Always builds a base-class instance, even when called on a CSystemDifference, and copies
       /// every field, including the flags and AddedOrderNo.
       /// </summary>
       public CSystemDifferenceEntity Copy()
        {
            CSystemDifferenceEntity loNewEntity = new CSystemDifferenceEntity();
	
            loNewEntity.SeqNo = m_SeqNo;
            loNewEntity.Type = m_Type;
            loNewEntity.Text = m_Text;
            loNewEntity.KeyWords = m_KeyWords;
            loNewEntity.SystemName = m_SystemName;
            loNewEntity.NewCode = m_NewCode;
            loNewEntity.IsNewAdded = m_IsNewAdded;
            loNewEntity.IsDeleted = m_IsDeleted;
            loNewEntity.AddedOrderNo = m_AddedOrderNo;
            loNewEntity.CallerLanguage = m_CallerLanguage;
	
            return loNewEntity;
        }

		
        /// <summary>
        /// Modes: new and deleted returns true with no database call; new alone is NEW; existing
        /// and deleted is DELETE; otherwise EDIT. The flags are not updated after a write, so a
        /// second Save repeats the same mode.
        /// </summary>
        public bool Save(CDAL poDAL)
        {
			string saveMode = "" ;

			if (m_IsNewAdded)
			{
                if (m_IsDeleted) 
                    return true;
				saveMode = "NEW";
			}
			else
			{
                if (m_IsDeleted)
                    saveMode = "DELETE";
                else
                    saveMode = "EDIT";
			}

			if (saveMode == "NEW")
			{
   				// Only NEW checks the key. A SeqNo of 0 is refused before any CDAL exists.
   				if (m_SeqNo == 0)
				{
					// ClassName binds to this class's field, so the message names
					// CSystemDifferenceEntity even for a CSystemDifference.
					throw new Exception (ClassName + ".Save:SeqNo can not be empty.");
				}
			}
 
			CDAL loDAL ;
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
				if (saveMode == "DELETE")
				{
    				loDAL.CmdType = CmdType.StoredProcedure;
					loDAL.ExecNonQuery("SystemDifferenceSelDel_sp", "'zh-tw'", "'DELETE'" , m_SeqNo );
				}
				else
				{
					loDAL.CmdType = CmdType.StoredProcedure;
					// The string fields go through CUtility.ToSQL with the STRING kind, while the
					// mode, SeqNo and NewCode are passed as they are.
					loDAL.ExecNonQuery("SystemDifferenceNewEdt_sp" , "'zh-tw'", saveMode , m_SeqNo , CUtility.ToSQL(m_Type, "STRING") , CUtility.ToSQL(m_Text, "STRING") , CUtility.ToSQL(m_KeyWords, "STRING") , CUtility.ToSQL(m_SystemName, "STRING") , m_NewCode ); 
				}

                // A caller's CDAL stays open on both the success path and the error path; only one
                // created here is closed.
                if (poDAL == null)
                {
                    loDAL.CloseConn();
                }

				return true;
            }
            catch(Exception ex)
            {
                if (poDAL == null)
                {
                    loDAL.CloseConn();
                }

			    throw new Exception (ClassName + ".Save:" + ex.Message) ;
            } 
        }

        #endregion

#region Private Methods

        /// <summary>
        /// SeqNo and NewCode stay 0 and CallerLanguage stays null, so a new object cannot be saved
        /// until SeqNo is set.
        /// </summary>
        private void SetDefaultValue()
        {
            m_IsNewAdded = true;
            m_IsDeleted = false;
			m_Type = "";
			m_Text = "";
			m_KeyWords = "";
			m_SystemName = "";
		}
		
        /// <summary>
        /// NULL SeqNo becomes 0 and NULL strings become empty. Other strings are trimmed, so "  ab
        /// " is stored as "ab".
        /// </summary>
        public void DataFromSource(IDataReader pdr)
        {

            m_IsNewAdded = false ;
            m_IsDeleted = false ;

			m_SeqNo = Convert.ToInt32(pdr["SeqNo"]==System.DBNull.Value?0:pdr["SeqNo"]);

			m_Type = pdr["Type"]==System.DBNull.Value?string.Empty:pdr["Type"].ToString().Trim();

			m_Text = pdr["Text"]==System.DBNull.Value?string.Empty:pdr["Text"].ToString().Trim();

			m_KeyWords = pdr["KeyWords"]==System.DBNull.Value?string.Empty:pdr["KeyWords"].ToString().Trim();

			m_SystemName = pdr["SystemName"]==System.DBNull.Value?string.Empty:pdr["SystemName"].ToString().Trim(); 
   
			// NewCode starts equal to the loaded key, so an EDIT sends the same number twice
			// unless NewCode is changed first.
			m_NewCode = m_SeqNo;
		}	
 
#endregion

	
        public static readonly string ClassName = "CSystemDifferenceEntity" ; 
	
        private int m_SeqNo ;
        private string m_Type ;
        private string m_Text ;
        private string m_KeyWords ;
        private string m_SystemName ;
        private int m_NewCode ;
        private bool m_IsNewAdded ;
        private bool m_IsDeleted ;
		private int m_AddedOrderNo ;
        private string m_CallerLanguage ;
        
#region Public Properties

        public int SeqNo
        {
    		get {return m_SeqNo;}
	    	set {m_SeqNo = value;}
        }

        public string Type
        {
    		get {return m_Type;}
	    	set {m_Type = value;}
        }

        public string Text
        {
    		get {return m_Text;}
	    	set {m_Text = value;}
        }

        public string KeyWords
        {
    		get {return m_KeyWords;}
	    	set {m_KeyWords = value;}
        }

        public string SystemName
        {
    		get {return m_SystemName;}
	    	set {m_SystemName = value;}
        }

        public int NewCode
        {
    		get {return m_NewCode;}
	    	set {m_NewCode = value;}
        }

        public bool IsNewAdded
        {
			get {return m_IsNewAdded;}
			set {m_IsNewAdded = value;}
		}
		 
        public bool IsDeleted
        {
			get {return m_IsDeleted;}
			set {m_IsDeleted = value;}
		}

		public int AddedOrderNo 
		{
			get {return m_AddedOrderNo;}
			set {m_AddedOrderNo = value;}
		}

        public string CallerLanguage
        {
			get {return m_CallerLanguage;}
			set {m_CallerLanguage = value;}
		}		
#endregion
		
    }
}
