/*
 * Reads and deletes system-difference rows, mostly through the stored procedure
 * SystemDifferenceSelDel_sp. It passes a fixed first argument and a quoted operation word (COUNT,
 * EXISTS, ONE, PAGE, ALL, DELETE, TYPEKEY) that selects the query. Methods that read rows hand
 * each record to the inherited DataFromSource, so loaded entities come back marked as existing and
 * can then go through Save as EDIT or DELETE. LoadBySql is the exception: it runs caller-supplied
 * command text instead of the procedure.
 */
using System;
using System.Data;
using System.Xml.Serialization;         
using PelbeRiaDal;  

namespace SystemBase
{		
	[Serializable]
    public class CSystemDifference : CSystemDifferenceEntity
    {

        /// <summary>
        /// Prefix for this class's error messages, as in "CSystemDifference.Load:Error
        /// occurred.--&gt;" followed by the caught message.
        /// </summary>
        public static readonly string ClassName = "CSystemDifference" ;

        public CSystemDifference() :base ()
        {
        }

#region Public Methods

        public static int GetCount()
        {
            int retVal = 0;
            CDAL loDAL = null;
            // A fresh CDAL serves this one scalar call, and CloseConn runs in finally whether the
            // call succeeds or throws.
            try
            {
				loDAL = new CDAL();
    			loDAL.CmdType = CmdType.StoredProcedure;
				retVal = loDAL.ExecInt("SystemDifferenceSelDel_sp", "'zh-tw'", "'COUNT'" );
            }
            catch(Exception ex)
            {
			    // The caught exception is not attached as InnerException, so only its Message
			    // survives; callers lose its type and stack trace.
			    throw new Exception (ClassName + ".GetCount:Error occurred.-->" + ex.Message) ;
            }
			finally
			{
			    loDAL.CloseConn();
			}

            return retVal;
        }

        /// <summary>
        /// Uses the EXISTS operation to ask whether the sequence number is present, without loading
        /// any row.
        /// </summary>
        public static bool Exists(int pnSeqNo)
        {
            bool retVal = false;
            CDAL loDAL = null;
            try
            {
				loDAL = new CDAL();
    			loDAL.CmdType = CmdType.StoredProcedure;
				retVal = loDAL.ExecBoolean("SystemDifferenceSelDel_sp", "'zh-tw'", "'EXISTS'" , pnSeqNo );
            }
            catch(Exception ex)
            {
			    throw new Exception (ClassName + ".Exists:Error occurred.-->" + ex.Message) ;
            }
			finally
			{
			    loDAL.CloseConn();
			}

            return retVal;
        }

        /// <summary>
        /// Fills this instance from the first row of the ONE operation and returns true. With no
        /// row it returns false and leaves every current field, flags included, as it was.
        /// </summary>
        public bool Load(int pnSeqNo)
        {
			IDataReader loDR = null;
            CDAL loDAL = null;
            bool blnFound = false;
            
			try
			{
				loDAL = new CDAL();
    			loDAL.CmdType = CmdType.StoredProcedure;
    			loDR = loDAL.ExecReader("SystemDifferenceSelDel_sp", "'zh-tw'", "'ONE'" , pnSeqNo );
    			if (loDR.Read())
    			{
                    // DataFromSource clears IsNewAdded and IsDeleted, so a later Save on this
                    // object runs as EDIT.
                    DataFromSource(loDR);
                    blnFound = true;
    			}
				else
				{
					blnFound = false;
				}
			}
			catch(Exception ex)
			{
                throw new Exception (ClassName + ".Load:Error occurred.-->" + ex.Message) ;
			}
			finally
			{
			    // The reader is closed before CloseConn, even when Read or DataFromSource throws.
			    if (loDR != null)
			    {
			        if (!loDR.IsClosed) 
			            loDR.Close();
				    loDR.Dispose();
				    }
				 loDAL.CloseConn();
            }
			
            return blnFound ;
        }
        #endregion

        #region Static 

        /// <summary>
        /// Page index and size reach the procedure unchanged, so the procedure decides how pages
        /// are numbered. An empty page gives an empty collection, not null.
        /// </summary>
        public static CSystemDifferences LoadPage(int pnPageIndex, int pnPageSize)
        {
			CSystemDifference loEnt  ;
            CSystemDifferences loEnts = null  ;
			IDataReader loDR = null;
            CDAL loDAL = null;
            
			try
			{
                loEnts = new CSystemDifferences();
				loDAL = new CDAL();
    			loDAL.CmdType = CmdType.StoredProcedure;
    			loDR = loDAL.ExecReader("SystemDifferenceSelDel_sp", "'zh-tw'", "'PAGE'" , pnPageIndex , pnPageSize );
				while (loDR.Read())
				{
					loEnt = new CSystemDifference();
                    loEnt.DataFromSource(loDR);
                    loEnts.Add(loEnt);
					loEnt = null;
				}
			}
			catch(Exception ex)
			{
			    throw new Exception (ClassName + ".LoadPage:" + ex.Message) ;
			}
			finally
			{
			    if (loDR != null)
			    {
			        if (!loDR.IsClosed) 
			            loDR.Close();
				    loDR.Dispose();
				    }
				 loDAL.CloseConn();
            }
			
            return loEnts ;
        }

        /// <summary>
        /// The text must return the SeqNo, Type, Text, KeyWords and SystemName columns, because
        /// DataFromSource looks each one up by name.
        /// </summary>
        public static CSystemDifferences LoadBySql(string psSql)
        {
			CSystemDifference loEnt  ;
            CSystemDifferences loEnts = null  ;
			IDataReader loDR = null;
            CDAL loDAL = null;
            
			try
			{
                loEnts = new CSystemDifferences();
				loDAL = new CDAL();
    			loDAL.CmdType = CmdType.Text;
    			loDR = loDAL.ExecReader(psSql);
				while (loDR.Read())
				{
					loEnt = new CSystemDifference();
                    loEnt.DataFromSource(loDR);
                    loEnts.Add(loEnt);
					loEnt = null;
				}
			}
			catch(Exception ex)
			{
			    throw new Exception (ClassName + ".LoadBySql:" + ex.Message) ;
			}
			finally
			{
			    if (loDR != null)
			    {
			        if (!loDR.IsClosed) 
			            loDR.Close();
				    loDR.Dispose();
				    }
				 loDAL.CloseConn();
            }
			
            return loEnts ;
        }
        
        public static CSystemDifferences LoadAll()
        {
			CSystemDifference loEnt  ;
            CSystemDifferences loEnts = null  ;
			IDataReader loDR = null;
            CDAL loDAL = null;
            
			try
			{
                loEnts = new CSystemDifferences();
				loDAL = new CDAL();
    			loDAL.CmdType = CmdType.StoredProcedure;
    			loDR = loDAL.ExecReader("SystemDifferenceSelDel_sp", "'zh-tw'", "'ALL'" );
				while (loDR.Read())
				{
					loEnt = new CSystemDifference();
                    loEnt.DataFromSource(loDR);
                    loEnts.Add(loEnt);
					loEnt = null;
				}
			}
			catch(Exception ex)
			{
			    throw new Exception (ClassName + ".LoadAll:" + ex.Message) ;
			}
			finally
			{
			    if (loDR != null)
			    {
			        if (!loDR.IsClosed) 
			            loDR.Close();
				    loDR.Dispose();
				    }
				 loDAL.CloseConn();
            }
			
            return loEnts ;
        }

  

        /// <summary>
        /// When poDAL is given, the delete runs on it and the connection stays open for the caller,
        /// which lets several deletes and saves share one CDAL. Only a CDAL created here is closed.
        /// The result is always true; failure shows only as an exception.
        /// </summary>
        public static bool Delete(CDAL poDAL , int pnSeqNo)
        {
            bool retVal = true;
			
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
                
    			loDAL.CmdType = CmdType.StoredProcedure;
				loDAL.ExecNonQuery("SystemDifferenceSelDel_sp", "'zh-tw'", "'DELETE'" , pnSeqNo );
			

            }
            catch(Exception ex)
            {
                throw new Exception (ClassName + ".Delete:Error occurred.-->" + ex.Message) ;
            }
			finally
			{
				if (poDAL == null)
				{
			    loDAL.CloseConn();
			    }
			}
            return retVal;
        }
        
        /// <summary>
        /// Returns raw rows as a DataSet instead of entities. Each filter string goes through
        /// CUtility.Quote before it is passed.
        /// </summary>
        public static DataSet LoadDifference(string strType,string strKeyWords,string SystemName)
        {
			CDAL loDAL = null;

			DataSet tmpds;

			try
			{
				loDAL = new CDAL();
				loDAL.CmdType = CmdType.StoredProcedure;
				tmpds = loDAL.GetDataSet("SystemDifferenceSelDel_sp" , "'zh-tw'" ,
				                         "'TYPEKEY'" ,CUtility.Quote(strType), CUtility.Quote(strKeyWords),
				                         CUtility.Quote(SystemName));
			}
			catch(Exception ex)
			{
			    throw new Exception (ClassName + ".LoadDifference:" + ex.Message) ;
			}
			finally
			{
			    loDAL.CloseConn();
            }
			
            return tmpds;
		}            

        #endregion

    }	
}
