/*
 * Holds CPubExceptionLog objects in a typed CollectionBase list and stamps each one with a running
 * AddedOrderNo as it enters, so items can be looked up later by SeqNO or by entry order. A typed
 * enumerator lets foreach yield CPubExceptionLog directly.
 */
using System;
using System.Collections;
using PelbeRiaDal;

namespace SystemBase
{
	#region CPubExceptionLogs
	/// <summary>
	/// CPubExceptionLogs
	/// </summary>
	[Serializable]
	public class CPubExceptionLogs : CollectionBase 
	{
		//建構
		public CPubExceptionLogs() {}

        /// <summary>
        /// Items are shared with objs, not copied, and Add renumbers their AddedOrderNo, so the
        /// items in the source collection get the new numbers as well.
        /// </summary>
        public CPubExceptionLogs(CPubExceptionLogs objs)
        {
            for(int i=0; i < objs.Count; i++)
            {
                CPubExceptionLog obj = (CPubExceptionLog)objs.List[i];
                Add(obj);
            }			
        }
		
		public CPubExceptionLogs(CPubExceptionLog[] arrObj)
		{
			for(int i=0; i < arrObj.Length; i++)
			{
				CPubExceptionLog obj = arrObj[i];
                Add(obj);
			}			
		}

		public CPubExceptionLog this[int index]
		{
			get{ return (CPubExceptionLog)List[index]; }
		}
		
		public bool Contains(CPubExceptionLog obj)
		{
			return List.Contains(obj);
		}

		public int IndexOf(CPubExceptionLog obj)
		{
			return List.IndexOf(obj);
		}

		public int Add(CPubExceptionLog obj)
		{
            // The counter starts at 1 and never goes back: three Adds give 1, 2 and 3 and leave
            // NextAddedOrder at 4; removing the second item and adding another gives the new one
            // 4.
            obj.AddedOrderNo = m_NextAddedOrderNo;
            m_NextAddedOrderNo += 1;
            return List.Add(obj);
		}

		public void AddRange(CPubExceptionLogs objs)
		{
			for(int i=0; i < objs.Count; i++)
			{
				CPubExceptionLog obj = (CPubExceptionLog)objs.List[i];
                Add(obj);
			}			
		}
		
		public void AddRange(CPubExceptionLog[] arrObj)
		{
			for(int i=0; i < arrObj.Length; i++)
			{
				CPubExceptionLog obj = arrObj[i];
                Add(obj);
			}			
		}

		public void Insert(int index, CPubExceptionLog obj)
		{
            // Insert uses the same counter, so AddedOrderNo follows the order in which items
            // entered, not their position: inserting at index 0 after three Adds gives the new
            // first item 4.
            obj.AddedOrderNo = m_NextAddedOrderNo;
            m_NextAddedOrderNo += 1;
			List.Insert(index, obj);
		}

		public void Remove(CPubExceptionLog obj)
		{
			List.Remove(obj);
		}

		public void CopyTo(CPubExceptionLog[] arrObj, int index)
		{
			List.CopyTo(arrObj, index);
		}

		/// <summary>
		/// Linear scan that returns the first item with that SeqNO, or null when none matches.
		/// </summary>
		public CPubExceptionLog Find(int pnSeqNO)
		{
			CPubExceptionLog oObj = null;
			for (int i=0; i < this.Count; i++)
			{
				if( ((CPubExceptionLog)this.List[i]).SeqNO == pnSeqNO)
				{
					oObj = (CPubExceptionLog)this.List[i];
					break;
				}
			}
			return oObj;
		}

        public CPubExceptionLog FindByOrder(int pnAddedOrderNo)
        {
            CPubExceptionLog oObj = null;
            for (int i=0; i < this.Count; i++)
            {
                if( ((CPubExceptionLog)this.List[i]).AddedOrderNo == pnAddedOrderNo)
                {
                    oObj = (CPubExceptionLog)this.List[i];
                    break;
                }
            }
            return oObj;
        }

		/// <summary>
		/// Hides CollectionBase.GetEnumerator so that foreach yields typed items; as with the
		/// underlying list enumerator, changing the collection during a foreach makes the next
		/// MoveNext throw.
		/// </summary>
		public CPubExceptionLogsEnumerator GetEnumerator() 
		{
			return new CPubExceptionLogsEnumerator(this);
		}

        public int NextAddedOrder
        {
            get{ return m_NextAddedOrderNo; }
        }
        private int m_NextAddedOrderNo = 1;   //紀錄下一筆被加入資料時的編號|m_AddedOrderNo
	}

	//Enumerator
	public class CPubExceptionLogsEnumerator : System.Collections.IEnumerator 
	{
		private System.Collections.IEnumerator _enumerator;
		private System.Collections.IEnumerable _temp;

		public CPubExceptionLogsEnumerator(CPubExceptionLogs mappings) 
		{
			_temp = mappings;
			// Calling GetEnumerator through IEnumerable reaches CollectionBase's own enumerator
			// rather than the hiding typed method, which would otherwise keep creating new
			// wrappers without end.
			_enumerator = _temp.GetEnumerator();
		}

		public CPubExceptionLog Current 
		{
			get { return (CPubExceptionLog) _enumerator.Current; }
		}
		object System.Collections.IEnumerator.Current 
		{
			get { return _enumerator.Current; }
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
	#endregion 
}
