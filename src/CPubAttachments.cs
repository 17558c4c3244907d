/*
 * Typed list of CPubAttachment built on CollectionBase; the Load methods fill it, and callers
 * enumerate or search it. Members cast the untyped inner List, and GetEnumerator returns
 * CPubAttachmentsEnumerator so foreach yields typed items.
 */
using System;
using System.Collections;

namespace SystemBase
{
	[Serializable]
	public class CPubAttachments : System.Collections.CollectionBase
	{
		private int m_NextAddedOrderNo = 1;

		public CPubAttachments()
		{

		}


		public CPubAttachments(CPubAttachments objs)
		{
			// Copies references, not objects, so both collections share the same items.
			this.AddRange(objs);
		}


		public CPubAttachments(CPubAttachment[] arrObj)
		{
			this.AddRange(arrObj);
		}

		public CPubAttachment this[int index]
		{
			get{return (CPubAttachment) List[index];}
		}


		public bool Contains(CPubAttachment obj)
		{
			return List.Contains(obj);
		}


		public int IndexOf(CPubAttachment obj)
		{
			return List.IndexOf(obj);
		}


		public int Add(CPubAttachment obj)
		{
			return List.Add(obj);
		}


		public void AddRange(CPubAttachments objs)
		{
			for(int i=0;i<objs.Count;i++)
			{
				CPubAttachment item = (CPubAttachment)objs.List[i];
				this.Add(item);
			}
		}


		public void AddRange(CPubAttachment[] arrObj)
		{
			for(int i=0;i<arrObj.Length;i++)
			{
				CPubAttachment item = arrObj[i];
				this.Add(item);
			}
		}


		public void Insert(int index, CPubAttachment obj)
		{
			List.Insert(index, obj);
		}


		public void Remove(CPubAttachment obj)
		{
			List.Remove(obj);
		}


		public void CopyTo(CPubAttachment[] arrObj, int index)
		{
			List.CopyTo(arrObj,index);
		}

		//find the obj instance according to given RowID
		public CPubAttachment Find(int pnRowID)
		{
			// Linear scan in which the first match wins, giving null when none matches; unsaved
			// items all have RowID 0, so Find(0) returns the first of them.
			CPubAttachment lItemRet=null;
			for (int i=0; i < this.Count;i++)
			{
				if (((CPubAttachment)List[i]).RowID == pnRowID)
				{
					lItemRet = (CPubAttachment)List[i];
					break;
				}
			}
			return lItemRet;
		}

		//find the obj instance according to given UniqueFileName
		public CPubAttachment Find(string psUniqueFileName)
		{
			CPubAttachment lItemRet=null;
			for (int i=0; i < this.Count;i++)
			{
				// The == comparison is ordinal and case-sensitive.
				if (((CPubAttachment)List[i]).UniqueFileName == psUniqueFileName)
				{
					lItemRet = (CPubAttachment)List[i];
					break;
				}
			}
			return lItemRet;
		}

		/// <summary>
		/// foreach on this class uses this typed method by pattern, so items arrive as
		/// CPubAttachment without casts.
		/// </summary>
		public CPubAttachmentsEnumerator GetEnumerator()
		{
			return new CPubAttachmentsEnumerator(this);
		}

		public int NextAddedOrder
		{
			get { return m_NextAddedOrderNo;}
		}
	}
}
