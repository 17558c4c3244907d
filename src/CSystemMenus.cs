/*
 * Keeps CSystemMenu objects in a CollectionBase list and gives each one an AddedOrderNo from a
 * counter that starts at 1 and grows on every Add or Insert, so numbers are not reused even after
 * Remove. Find matches on SeqNO and FindByOrder on the added number, and both return the first hit
 * or null.
 */
namespace SystemBase
{
	using System;
	using System.Collections;

	/// <summary>
	///   Strongly-typed collection for CSystemMenu.
	/// </summary>
	[Serializable]
	public class CSystemMenus : CollectionBase
	{
		
		private int m_NextAddedOrderNo = 1;

		public CSystemMenus()
		{
		}

		
		/// <summary>
		/// Adds the same instances, so their AddedOrderNo is overwritten and the change is also
		/// seen from objs.
		/// </summary>
		public CSystemMenus(CSystemMenus objs)
		{
			for(int i=0; i<objs.Count; i++)
			{
				CSystemMenu o = (CSystemMenu) objs.List[i];
				Add(o);
			}
		}

		
		public CSystemMenus(CSystemMenu[] arrObj)
		{
			for(int i=0; i<arrObj.Length; i++)
			{
				CSystemMenu o = arrObj[i];
				Add(o);
			}
		}
		
		public int NextAddedOrder
		{
			get
			{
				return m_NextAddedOrderNo;
			}
		}
		
		public CSystemMenu this[int index]
		{
			get
			{
				return ( (CSystemMenu) List[index]);
			}
		}
		
		public bool Contains(CSystemMenu obj)
		{
			return List.Contains(obj);
		}
		
		public int IndexOf(CSystemMenu obj)
		{
			return List.IndexOf(obj);
		}
		
		public int Add(CSystemMenu obj)
		{
			// All colblase objects have to do this 
			// every time they add a new thing to the list
			obj.AddedOrderNo = m_NextAddedOrderNo;
			m_NextAddedOrderNo++;
			return List.Add(obj);
		}

		
		public void AddRange(CSystemMenus objs)
		{
			for(int i=0; i<objs.Count; i++)
			{
				CSystemMenu o = (CSystemMenu) objs.List[i];
				Add(o);
			}
		}

		
		public void AddRange(CSystemMenu[] arrObj)
		{
			for(int i=0; i<arrObj.Length; i++)
			{
				CSystemMenu o = arrObj[i];
				Add(o);
			}
		}

		
		/// <summary>
		/// Stamps by call order, not by index: an item inserted at position 0 still takes the next
		/// number.
		/// </summary>
		public void Insert(int index, CSystemMenu obj)
		{
			obj.AddedOrderNo = m_NextAddedOrderNo;
			m_NextAddedOrderNo++;
			List.Insert(index, obj);
		}
		
		public void Remove(CSystemMenu obj)
		{
			List.Remove(obj);
		}

		
		public void CopyTo(CSystemMenu[] arrObj, int index)
		{
			List.CopyTo(arrObj, index);
		}
		
		/// <summary>
		/// Linear scan over the list, returning null when no item's SeqNO matches.
		/// </summary>
		public CSystemMenu Find(int pnSeqNO)
		{
			CSystemMenu obj = null;
			for(int i=0; i<Count; i++ )
			{
				if( ((CSystemMenu)List[i]).SeqNO == pnSeqNO)
				{
					obj = (CSystemMenu)List[i];
					break;
				}
			}
			return obj;
		}
		
		
		public CSystemMenu FindByOrder(int pnAddedOrderNo)
		{
			CSystemMenu obj = null;
			for(int i=0; i<Count; i++)
			{
				if( ((CSystemMenu)List[i]).AddedOrderNo == pnAddedOrderNo)
				{
					obj = (CSystemMenu)List[i];
					break;
				}
			}
			return obj;
		}

		
		/// <summary>
		/// Hides CollectionBase.GetEnumerator, so foreach over a CSystemMenus variable uses the
		/// typed CSystemMenusEnumerator.
		/// </summary>
		public CSystemMenusEnumerator GetEnumerator()
		{
			return new CSystemMenusEnumerator(this);
		}
	} // end of CSystemMenus coll
}
