/*
 * Holds CBDocument objects in a CollectionBase list and numbers each one as it arrives.
 * m_NextAddedOrderNo starts at 1 and is copied into the item's AddedOrderNo on every Add or
 * Insert, then incremented, so numbers are not reused within one collection, even after Remove.
 * Find looks items up by RowID and FindByOrder by that number, and CBDocumentsEnumerator gives
 * foreach typed access.
 */
namespace SystemBase
{
	using System;
	using System.Collections;

	/// <summary>
	///   Strongly-typed collection for CBDocument.
	/// </summary>
	[Serializable]
	public class CBDocuments : CollectionBase
	{
		
		private int m_NextAddedOrderNo = 1;

		public CBDocuments()
		{
		}

		
		/// <summary>
		/// The same instances are added, not copies, so Add overwrites their AddedOrderNo and the
		/// numbers seen through objs change as well.
		/// </summary>
		public CBDocuments(CBDocuments objs)
		{
			for(int i=0; i<objs.Count; i++)
			{
				CBDocument o = (CBDocument) objs.List[i];
				Add(o);
			}
		}

		
		public CBDocuments(CBDocument[] arrObj)
		{
			for(int i=0; i<arrObj.Length; i++)
			{
				CBDocument o = arrObj[i];
				Add(o);
			}
		}
		
		/// <summary>
		/// The number the next Add or Insert will assign.
		/// </summary>
		public int NextAddedOrder
		{
			get
			{
				return m_NextAddedOrderNo;
			}
		}
		
		public CBDocument this[int index]
		{
			get
			{
				return ( (CBDocument) List[index]);
			}
		}
		
		public bool Contains(CBDocument obj)
		{
			return List.Contains(obj);
		}
		
		public int IndexOf(CBDocument obj)
		{
			return List.IndexOf(obj);
		}
		
		public int Add(CBDocument obj)
		{
			// All colblase objects have to do this 
			// every time they add a new thing to the list
			obj.AddedOrderNo = m_NextAddedOrderNo;
			m_NextAddedOrderNo++;
			return List.Add(obj);
		}

		
		public void AddRange(CBDocuments objs)
		{
			for(int i=0; i<objs.Count; i++)
			{
				CBDocument o = (CBDocument) objs.List[i];
				Add(o);
			}
		}

		
		public void AddRange(CBDocument[] arrObj)
		{
			for(int i=0; i<arrObj.Length; i++)
			{
				CBDocument o = arrObj[i];
				Add(o);
			}
		}

		
		/// <summary>
		/// The stamp follows call order, not position: an item inserted at index 0 still gets the
		/// next number.
		/// </summary>
		public void Insert(int index, CBDocument obj)
		{
			obj.AddedOrderNo = m_NextAddedOrderNo;
			m_NextAddedOrderNo++;
			List.Insert(index, obj);
		}
		
		public void Remove(CBDocument obj)
		{
			List.Remove(obj);
		}

		
		public void CopyTo(CBDocument[] arrObj, int index)
		{
			List.CopyTo(arrObj, index);
		}
		
		/// <summary>
		/// Linear search that returns the first item whose RowID equals psGuidNO, or null when none
		/// does.
		/// </summary>
		public CBDocument Find(string psGuidNO)
		{
			CBDocument obj = null;
			for(int i=0; i<Count; i++ )
			{
				if( ((CBDocument)List[i]).RowID == psGuidNO)
				{
					obj = (CBDocument)List[i];
					break;
				}
			}
			return obj;
		}
		
		
		public CBDocument FindByOrder(int pnAddedOrderNo)
		{
			CBDocument obj = null;
			for(int i=0; i<Count; i++)
			{
				if( ((CBDocument)List[i]).AddedOrderNo == pnAddedOrderNo)
				{
					obj = (CBDocument)List[i];
					break;
				}
			}
			return obj;
		}

		
		/// <summary>
		/// Hides CollectionBase.GetEnumerator, so foreach over a CBDocuments variable yields
		/// CBDocument without casts.
		/// </summary>
		public CBDocumentsEnumerator GetEnumerator()
		{
			return new CBDocumentsEnumerator(this);
		}
	} // end of CBDocuments coll

	
	/// <summary>
	/// Wraps the list's own enumerator and casts Current; the explicit interface members delegate
	/// to the same calls.
	/// </summary>
	public class CBDocumentsEnumerator : System.Collections.IEnumerator
	{
		private IEnumerator _enumerator = null;
		private IEnumerable _temp = null;

		public CBDocumentsEnumerator(CBDocuments mappings)
		{
			_temp = (IEnumerable) mappings;
			_enumerator = _temp.GetEnumerator();
		}

		public CBDocument Current
		{
			get
			{
				return ((CBDocument) _enumerator.Current);
			}
		}

		object System.Collections.IEnumerator.Current
		{
			get
			{
				return (_enumerator.Current);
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
	} // end of CBDocumentsEnumerator class
}
