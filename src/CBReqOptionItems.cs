/*
 * Typed list of CBReqOptionItem built on CollectionBase that stamps each item with a running
 * AddedOrderNo as it is added or inserted. FindByOrder looks items up by that number and Find by
 * option ID and item code. GetEnumerator hands out CBReqOptionItemsEnumerator so that foreach
 * yields typed items.
 */
using System;
using System.Collections;

namespace SystemBase
{
	[Serializable]
	public class CBReqOptionItems : CollectionBase
	{	private int m_NextAddedOrderNo=1;
		public int NextAddedOrder
		{	get { return m_NextAddedOrderNo;} 
		}

		#region "Constructors"

		public CBReqOptionItems()
		{
		}
		
		/// <summary>
		/// Adds the same object references, so each item's AddedOrderNo is overwritten with this
		/// collection's numbering, and the source collection sees the change.
		/// </summary>
		public CBReqOptionItems(CBReqOptionItems objs)
		{	for(int i=0;i<objs.Count;i++)
			{	CBReqOptionItem obj = (CBReqOptionItem) objs.List[i];
				this.Add(obj);
			}
		}
		
		public CBReqOptionItems(CBReqOptionItem[] arrObj)
		{	for(int i=0;i<arrObj.Length;i++)
			{	CBReqOptionItem obj = arrObj[i];
				this.Add(obj);
			}
		}
		#endregion

		#region Public Methods
	
		public CBReqOptionItem this[int index]
		{
			get{ return (CBReqOptionItem)List[index]; }
		} 
		
		public bool Contains(CBReqOptionItem obj)
		{
			return this.List.Contains(obj);
		}
		
		public int IndexOf(CBReqOptionItem obj)
		{
			return List.IndexOf(obj);
		}

		public int Add(CBReqOptionItem obj)
		{
			obj.AddedOrderNo = this.m_NextAddedOrderNo;
			this.m_NextAddedOrderNo++;
			return List.Add(obj);
		}
		
		public void AddRange(CBReqOptionItems objs)
		{	for(int i=0;i<objs.Count;i++)
			{	CBReqOptionItem obj = (CBReqOptionItem) objs.List[i];
				this.Add(obj);
			}
		}

		public void AddRange(CBReqOptionItem[] arrObj)
		{	for(int i=0;i<arrObj.Length;i++)
			{	CBReqOptionItem obj = arrObj[i];
				this.Add(obj);
			}
		}

		/// <summary>
		/// Numbers follow arrival, not position: inserting at index 0 still takes the next number,
		/// so AddedOrderNo need not match list order.
		/// </summary>
		public void Insert(int index, CBReqOptionItem obj)
		{	
			obj.AddedOrderNo = this.m_NextAddedOrderNo;
			this.m_NextAddedOrderNo++;
			List.Insert(index,obj);
		}

		public void Remove(CBReqOptionItem obj)
		{
			List.Remove(obj);
		}

		public void CopyTo( CBReqOptionItem[] arrObj, int index) 
		{
			List.CopyTo(arrObj,index);
		}
		#endregion
		
		/// <summary>
		///  Find the CBReqOptionItem in the CBReqOptionItems by OptionID and ItemCode.
		/// </summary>
		/// <param name="pnOptionID"></param>
		/// <param name="psItemCode"></param>
		public CBReqOptionItem Find(int pnOptionID,string psItemCode)
		{	CBReqOptionItem obj=null;
			// Returns the first match or null. ItemCode is compared with string ==, which is
			// ordinal and case-sensitive.
			for(int i=0;i<Count;i++)
			{	if(this[i].OptionID == pnOptionID && this[i].ItemCode == psItemCode)
				{	obj = (CBReqOptionItem) List[i];
					break;	
				}
			}
			return obj;
		}

		
		/// <summary>
		/// Find the CBReqOptionItem in the CBReqOptionItem by AddedOrderNo.
		/// </summary>
		/// <param name="pnAddedOrderNo"></param>
		public CBReqOptionItem FindByOrder(int pnAddedOrderNo)
		{	CBReqOptionItem obj=null;
			for(int i=0;i<Count;i++)
			{	if(this[i].AddedOrderNo == pnAddedOrderNo)
				{	obj = (CBReqOptionItem) List[i];
					break;	
				}
			}
			return obj;
		}
		
		public CBReqOptionItemsEnumerator GetEnumerator()
		{
			return new CBReqOptionItemsEnumerator(this);
		}
	}
}
