/*
 * Keeps CSystemDifference objects in a CollectionBase list and numbers them as they arrive. Add
 * and Insert write the next counter value, starting at 1, into each object's AddedOrderNo, and the
 * counter only grows. Find and FindByOrder scan the list for a sequence number or an order number.
 * A typed enumerator wraps the list's own enumerator.
 */
using System;
using System.Collections;      
using System.Xml.Serialization;       


namespace SystemBase
{		
	[Serializable]
    public class CSystemDifferences : CollectionBase
    {

        public static readonly string ClassName = "CSystemDifferences" ;
        
		/// <summary>
		/// Nothing here lowers this counter, not even Remove or Clear. Three Adds give 1, 2, 3 and
		/// leave it at 4; removing the second item and adding another gives 4.
		/// </summary>
		private int m_NextAddedOrderNo = 1 ;       
		
		public CSystemDifferences ()
        {
        }


        /// <summary>
        /// The same objects are added, not copies, so Add overwrites AddedOrderNo on objects objs
        /// still holds: items numbered 5 and 6 there become 1 and 2.
        /// </summary>
        public CSystemDifferences (CSystemDifferences objs)
        {
            CSystemDifference loEnt;
            
            for (int i=0; i<objs.Count; i++)
            {
	            loEnt = (CSystemDifference) objs.List[i];
	            
				Add(loEnt);
            }
        }

        public CSystemDifferences (CSystemDifference [] arrObj)
        {
            CSystemDifference loEnt;
            
            for (int i=0; i<arrObj.Length; i++)
            {
	            loEnt = arrObj[i];
	            
				Add(loEnt);
            }
        }
        
		
        public CSystemDifference this[int index]  
        {
            get { return (CSystemDifference) List[index]; }
        }

		
        public bool Contains(CSystemDifference obj)
        {
            return List.Contains(obj);
        }
				
        public int IndexOf(CSystemDifference obj)
        {
            return List.IndexOf(obj);
        }
		

        /// <summary>
        /// Returns the list position, not the order number.
        /// </summary>
        public int Add(CSystemDifference obj)
        {
            obj.AddedOrderNo = m_NextAddedOrderNo;
            m_NextAddedOrderNo ++;

            return List.Add(obj);
        }
        
        public void AddRange(CSystemDifferences objs)
        {        
            CSystemDifference loEnt;
            
            for (int i=0; i<objs.Count; i++)
            {
	            loEnt = (CSystemDifference) objs.List[i];
	            
				Add(loEnt);
            }
        }

        public void AddRange(CSystemDifference [] arrObj)
        {
            CSystemDifference loEnt;
            
            for (int i=0; i<arrObj.Length; i++)
            {
	            loEnt = arrObj[i];
	            
				Add(loEnt);
            }
        }

        /// <summary>
        /// The order number records arrival, not position: inserting at index 0 into items ordered
        /// 1, 2 gives the new item 3.
        /// </summary>
        public void Insert(int index, CSystemDifference obj)
        {
            obj.AddedOrderNo = m_NextAddedOrderNo;
            m_NextAddedOrderNo ++;
				
            List.Insert(index, obj);
        }
				
        public void Remove(CSystemDifference obj)
        {
            List.Remove(obj);
        }

        public void CopyTo(CSystemDifference [] arrObj, int index)
        {
            List.CopyTo (arrObj, index);
        }

		/// <summary>
		/// Returns the first match or null; later duplicates are never reached.
		/// </summary>
		public CSystemDifference Find(int pnSeqNo)
		{
			CSystemDifference loEnt = null;	

            for (int i = 0 ; i<Count ; i++)
            {
	            if (((CSystemDifference) List[i]).SeqNo == pnSeqNo)
	            {
					loEnt = (CSystemDifference) List[i]; 
					break;
				}
            }			

			return loEnt;
		}

        public CSystemDifference FindByOrder(int pnAddedOrderNo)
        {
			CSystemDifference loEnt = null;	
            for (int i = 0 ; i<Count ; i++)
            {
	            if (((CSystemDifference) List[i]).AddedOrderNo == pnAddedOrderNo)
	            {
					loEnt = (CSystemDifference) List[i]; 
					break;
				}
            }			
			return loEnt;			
        }

		#region implement IEnumerable


		public CSystemDifferencesEnumerator GetEnumerator()
		{
    		return new CSystemDifferencesEnumerator(this);
		}
		#endregion

        public int NextAddedOrder
        {
			get{ return m_NextAddedOrderNo; }
        }

    }

	public class CSystemDifferencesEnumerator : IEnumerator
	{
    private IEnumerator _enumerator;
    
    private IEnumerable _temp;

    public CSystemDifferencesEnumerator(CSystemDifferences mappings)
    {
        // Casting to IEnumerable reaches CollectionBase's enumerator rather than the typed
        // GetEnumerator, which would otherwise construct another wrapper.
        _temp = (IEnumerable)(mappings);
        this._enumerator = _temp.GetEnumerator();
    }

    public CSystemDifference Current
    {
        get
        {
            return (CSystemDifference) (_enumerator.Current);
        }
    }

    object IEnumerator.Current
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

    bool IEnumerator.MoveNext()
    {
        return _enumerator.MoveNext();
    }

    public void Reset()
    {
        _enumerator.Reset();
    }

    void IEnumerator.Reset()
    {
        _enumerator.Reset();
    }
}

}
