/*
 * Holds CPubPermission objects in a typed CollectionBase list, with lookup by RowID and a typed
 * enumerator so that foreach yields CPubPermission directly. Unlike the exception-log collection,
 * Add and Insert put items in as they are, without stamping any entry order.
 */
using System;
using System.Collections;
using PelbeRiaDal;

namespace SystemBase
{
	#region CPubPermissions
	/// <summary>
	/// CPubPermissions
	/// </summary>
	[Serializable]
	public class CPubPermissions : CollectionBase 
	{
		//建構
		public CPubPermissions() {}

		/// <summary>
		/// Items are shared with the source, not copied; AddRange appends them through Add one by
		/// one, in source order.
		/// </summary>
		public CPubPermissions(CPubPermissions objs)
		{
			AddRange(objs);
		}
		
		public CPubPermissions(CPubPermission[] arrObj)
		{
			AddRange(arrObj);
		}

		public CPubPermission this[int index]
		{
			get{ return (CPubPermission)List[index]; }
		}
		
		public bool Contains(CPubPermission obj)
		{
			return List.Contains(obj);
		}

		public int IndexOf(CPubPermission obj)
		{
			return List.IndexOf(obj);
		}

		public int Add(CPubPermission obj)
		{
			return List.Add(obj);
		}

		public void AddRange(CPubPermissions objs)
		{
			for(int i=0; i < objs.Count; i++)
			{
				CPubPermission obj = (CPubPermission)objs.List[i];
				Add(obj);
			}			
		}
		
		public void AddRange(CPubPermission[] arrObj)
		{
			for(int i=0; i < arrObj.Length; i++)
			{
				CPubPermission obj = arrObj[i];
				Add(obj);
			}			
		}

		public void Insert(int index, CPubPermission obj)
		{
			List.Insert(index, obj);
		}

		public void Remove(CPubPermission obj)
		{
			List.Remove(obj);
		}

		public void CopyTo(CPubPermission[] arrObj, int index)
		{
			List.CopyTo(arrObj, index);
		}
		
		/// <summary>
		/// Linear scan comparing RowID with ==, which for strings compares the text; it returns the
		/// first match or null.
		/// </summary>
		public CPubPermission Find(string psRowID)
		{
			CPubPermission oObj = null;
			for (int i=0; i < this.Count; i++)
			{
				if( ((CPubPermission)this.List[i]).RowID == psRowID)
				{
					oObj = (CPubPermission)this.List[i];
					break;
				}
			}
			return oObj;
		}


		/// <summary>
		/// Hides the base GetEnumerator so that foreach gets typed items; changing the collection
		/// during the walk makes the next MoveNext throw.
		/// </summary>
		public CPubPermissionsEnumerator GetEnumerator() 
		{
			return new CPubPermissionsEnumerator(this);
		}

		public int NextAddedOrder
		{
			get{ return m_NextAddedOrderNo; }
		}
		private int m_NextAddedOrderNo = 1;   //紀錄下一筆被加入資料時的編號|m_AddedOrderNo
	}
	//Enumerator
	public class CPubPermissionsEnumerator : System.Collections.IEnumerator 
	{
		private System.Collections.IEnumerator _enumerator;
		private System.Collections.IEnumerable _temp;

		public CPubPermissionsEnumerator(CPubPermissions mappings) 
		{
			_temp = mappings;
			// Going through IEnumerable reaches CollectionBase's list enumerator instead of the
			// hiding typed GetEnumerator, which would keep creating new wrappers.
			_enumerator = _temp.GetEnumerator();
		}

		public CPubPermission Current 
		{
			get { return (CPubPermission) _enumerator.Current; }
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
