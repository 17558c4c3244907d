/*
 * Holds CPubBU objects in a typed wrapper over CollectionBase; the CPubBU loaders fill it and
 * callers read it by index or foreach. Every add, insert, remove and lookup goes through the base
 * List. Because CPubBU overrides no Equals, Contains, IndexOf and Remove match by reference.
 * CPubBUsEnumerator forwards each call to the base enumerator and casts Current to CPubBU.
 */
namespace SystemBase
{
	using System;
	using System.Data.OleDb;
	using System.Data.SqlClient;
	using System.Collections;
	using PelbeRiaDal;

	/// <summary>
	/// A collection bind object for CPubBU class obj.
	/// </summary>
	 
	public class CPubBUs:System.Collections.CollectionBase
	{
		/// <summary>
		/// Starts at 1 and is only read through NextAddedOrder; nothing in the collection changes
		/// it.
		/// </summary>
		private int m_NextAddedOrderNo = 1;
		#region <Constructors>
		public CPubBUs() {
		}
		 
		/// <summary>
		/// Copies references, so both collections share the same CPubBU objects.
		/// </summary>
		public CPubBUs(CPubBUs objs) {
			this.AddRange(objs);
		}
		 
		public CPubBUs(CPubBU[] arrObj) {
			this.AddRange(arrObj);
		}
		#endregion

		#region <Public interface>
		#region <this>
		/// <summary>
		/// Read-only indexer; an index outside 0 to Count-1 throws from the underlying list.
		/// </summary>
		public CPubBU this[int index]
		{
			get
			{			
				return (CPubBU)(base.List[index]);
			}

		}

		#endregion
		#endregion

		#region <Collection Operations>
		public bool Contains(CPubBU obj)
		{
			return base.List.Contains(obj);
		}
		 
		public int IndexOf(CPubBU obj)
		{
			return base.List.IndexOf(obj);
		}
		 
		public int Add(CPubBU obj)
		{
			return base.List.Add(obj);
		}
		 
		public void AddRange(CPubBUs objs)
		{
			for(int i=0; i < objs.Count; i++)
			{
				CPubBU obj = (CPubBU)objs.List[i];
				this.Add(obj);
			}
		}
		 
		public void AddRange(CPubBU[] arrObj)
		{
			for(int i=0; i < arrObj.Length; i++)
			{
				CPubBU obj = arrObj[i];
				this.Add(obj);
			}
		}

		public void Insert(int index, CPubBU obj)
		{
			base.List.Insert(index, obj);
		}
		 
		public void Remove(CPubBU obj)
		{
			base.List.Remove(obj);
		}
		 
		public void CopyTo(CPubBU[] arrObj, int index)
		{
			base.List.CopyTo(arrObj, index);
		}
		 
		/// <summary>
		/// Lets foreach see each item as CPubBU without a cast.
		/// </summary>
		public CPubBUsEnumerator GetEnumerator()
		{
			return new CPubBUsEnumerator(this);
		}

		public int NextAddedOrder
		{
			get
			{
				return m_NextAddedOrderNo;
			}
		}

		#endregion

	}


	public class CPubBUsEnumerator:System.Collections.IEnumerator
	{
		private System.Collections.IEnumerator _enumerator;
		private System.Collections.IEnumerable _temp;
		 		 
		public CPubBUsEnumerator(CPubBUs mappings)
		{
			this._temp = ((System.Collections.IEnumerable)(mappings));
			_enumerator = _temp.GetEnumerator();
		}
		 		 
		public CPubBU Current
		{
			get 
			{
				return ((CPubBU)(_enumerator.Current));
			}
		}
		 		 
		object System.Collections.IEnumerator.Current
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

	public delegate void SetText(string msg);
}
