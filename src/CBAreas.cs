/*
 * Typed list of CBArea objects built on CollectionBase, filled by CBArea's loading methods. It
 * adds typed add, insert, remove and copy members, lookup by AreaCode, and a typed enumerator for
 * foreach.
 */
using System;
using System.Collections;
namespace SystemBase
{
	/// <summary>
	/// ATTBase 的摘要描述 領域Collection
	/// </summary>
	[Serializable]
	public class CBAreas:CollectionBase
	{
		private int m_NextAddedOrderNo = 1;
		public int NextAddedOrder { get { return m_NextAddedOrderNo;}}
		public CBAreas()
		{
		}
		//複製 CBAreas
		public CBAreas(CBAreas objs)
		{
			// Copies the object references, so both collections hold the same CBArea instances.
			AddRange(objs);
		}
		//複製 CBAreas[]
		public CBAreas(CBArea[] arrObj)
		{
			AddRange(arrObj);
		}
		/// <summary>
		/// Read-only indexer; items are replaced through Insert and Remove.
		/// </summary>
		public CBArea this[int index]
		{
			get{ return (CBArea)(List[index]); }
		}
		public bool Contains(CBArea obj)
		{
			return List.Contains(obj);
		}
		public int IndexOf(CBArea obj)
		{
			return List.IndexOf(obj);
		}
		public int Add(CBArea obj)
		{
			return List.Add(obj);
		}
		public void AddRange(CBAreas objs)
		{
			for (int i=0 ; i < objs.Count ; i++)
			{
				CBArea obj = (CBArea)objs.List[i];
				Add(obj);
			}
		}
		public void AddRange(CBArea[] arrObj)
		{
			for (int i = 0; i < arrObj.Length; i++)
			{
				CBArea obj = arrObj[i];
				Add(obj);
			}
		}
		public void Insert(int index, CBArea obj)
		{
			List.Insert(index, obj);
		}
		public void Remove(CBArea obj)
		{
			List.Remove(obj);
		}
		public void CopyTo(CBArea[] arrObj, int index)
		{
			List.CopyTo(arrObj, index);
		}
		//找到某一筆
		public CBArea Find(string psAreaCode)
		{
			CBArea rvCBArea = null;
			for (int i = 0; i < Count; i++)
			{
				if (((CBArea)List[i]).AreaCode == psAreaCode)
				{
					rvCBArea = (CBArea)List[i];
					break;
				}
			}
			return rvCBArea;
		}

		/// <summary>
		/// Hides CollectionBase.GetEnumerator, so foreach over a CBAreas variable yields typed
		/// CBArea items.
		/// </summary>
		public CBAreasEnumerator GetEnumerator()
		{
			return new CBAreasEnumerator(this);
		}
	}
	 
	/// <summary>
	/// Wraps the list's own enumerator and casts Current to CBArea. Adding or removing items while
	/// enumerating invalidates it, as with the underlying list.
	/// </summary>
	public class CBAreasEnumerator : IEnumerator
	{

		private IEnumerator _enumerator;
		private IEnumerable _temp;

		public CBAreasEnumerator(CBAreas mappings)
		{
			_temp = (IEnumerable)(mappings);
			_enumerator = _temp.GetEnumerator();
		}

		public CBArea Current
		{
			get
			{
				return (CBArea)_enumerator.Current;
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
