/*
 * Keeps an ordered list of CPubMenuAction items and stamps each with a rising sequence number as
 * it enters. Add, Insert, both AddRange overloads and both copy constructors all assign that
 * stamp. FindByOrder locates an item by its stamp, while Find matches on function and action
 * codes. The counter only grows, so removing items leaves gaps and a number is not issued twice.
 * The companion enumerator wraps the base list's enumerator so foreach yields typed items.
 */
using System;
using PelbeRiaDal;

namespace SystemBase
{
	/// <summary>
	/// Summary description for CPubMenuActions.
	/// </summary>
    [Serializable]
    public class CPubMenuActions : System.Collections.CollectionBase
    {
        /// <summary>
        /// Starts at 1: three Adds stamp 1, 2 and 3, after which NextAddedOrder reads 4.
        /// </summary>
        private int m_NextAddedOrderNo = 1;

        public CPubMenuActions()
        {
        }

        /// <summary>
        /// 從另外的別且,產生物件.
        /// </summary>
        /// <param name="objs"></param>
        public CPubMenuActions(CPubMenuActions objs)
        {
            // Each item passes through Add, so it gets a fresh stamp from this collection's
            // counter instead of keeping its old AddedOrderNo.
            for (int i = 0; i < objs.Count; i++)
            {
                CPubMenuAction obj = (CPubMenuAction)objs.List[i];
                this.Add(obj);
            }
        }

        /// <summary>
        /// 從陣列,產生物件.
        /// </summary>
        /// <param name="arrObj"></param>
        public CPubMenuActions(CPubMenuAction[] arrObj)
        {
            for (int i = 0; i < arrObj.Length; i++)
            {
                CPubMenuAction obj = arrObj[i];
                this.Add(obj);
            }
        }

        public CPubMenuAction this[int index]
        {
            get { return (CPubMenuAction)List[index]; }
        }

        //判斷是否包含某一個物件
        public bool Contains(CPubMenuAction obj)
        {
            return List.Contains(obj);
        }

        //傳回某一物件之indxez
        public int IndexOf(CPubMenuAction obj)
        {
            return List.IndexOf(obj);
        }

        //加入一個物件
        public int Add(CPubMenuAction obj)
        {
            // The stamp is set before the item joins the list; the return value is the index
            // List.Add gives it.
            obj.AddedOrderNo = m_NextAddedOrderNo;
            m_NextAddedOrderNo++;
            return List.Add(obj);
        }

        //加入一個CPubMenuActions Collection
        public void AddRange(CPubMenuActions objs)
        {
            for (int i = 0; i < objs.Count; i++)
            {
                CPubMenuAction obj = (CPubMenuAction)objs.List[i];
                this.Add(obj);
            }
        }

        //加入一個CPubMenuAction[] Array
        public void AddRange(CPubMenuAction[] arrObj)
        {
            for (int i = 0; i < arrObj.Length; i++)
            {
                CPubMenuAction obj = arrObj[i];
                this.Add(obj);
            }
        }

        //插入一個物件
        public void Insert(int index, CPubMenuAction obj)
        {
            // Insert stamps by entry order, not position: after two Adds, inserting at index 0
            // puts stamp 3 at the front.
            obj.AddedOrderNo = m_NextAddedOrderNo;
            m_NextAddedOrderNo++;
            List.Insert(index, obj);
        }

        //移除一個物件
        public void Remove(CPubMenuAction obj)
        {
            // Removal does not rewind the counter, so a removed item's stamp stays unused.
            List.Remove(obj);
        }

        //複製某一個collection到某一個index
        public void CopyTo(CPubMenuAction[] arrObj, int index)
        {
            List.CopyTo(arrObj, index);
        }

        //尋找某一特定值的entity
        public CPubMenuAction Find(string psFunctionCode, string psActionCode)
        {
            CPubMenuAction obj = null;
            // Linear scan that returns the first item matching both codes, or null when none does.
            for (int i = 0; i < Count; i++)
            {
                if ((((CPubMenuAction)List[i]).FunctionCode == psFunctionCode)
                    && (((CPubMenuAction)List[i]).ActionCode == psActionCode))
                {
                    obj = (CPubMenuAction)List[i];
                    break;
                }
            }
            return obj;
        }

        /// <summary>
        /// Find.
        /// </summary>
        public CPubMenuAction FindByOrder(int pnAddedOrderNo)
        {
            CPubMenuAction obj = null;
            // Returns the first item carrying that stamp, or null if the number was never issued
            // or its item was removed.
            for (int i = 0; i < Count; i++)
            {
                if ((((CPubMenuAction)List[i]).AddedOrderNo == pnAddedOrderNo))
                {
                    obj = (CPubMenuAction)List[i];
                    break;
                }
            }
            return obj;
        }

        /// <summary>
        /// NextAddedOrder.
        /// 顯示下一個加入的物件的 index
        /// </summary>
        public int NextAddedOrder
        {
            get { return m_NextAddedOrderNo; }
        }

        //取得一般enumerator
        public CPubMenuActionsEnumerator GetEnumerator()
        {
            // A typed enumerator lets foreach read CPubMenuAction items without a cast.
            return new CPubMenuActionsEnumerator(this);
        }

    }

    //實作IEnumerator
    public class CPubMenuActionsEnumerator : System.Collections.IEnumerator
    {
        private System.Collections.IEnumerator _enumerator;
        private System.Collections.IEnumerable _temp;

        public CPubMenuActionsEnumerator(CPubMenuActions mappings)
        {
            // The cast reaches CollectionBase's own enumerator over the inner list, and every
            // member below delegates to it.
            _temp = (System.Collections.IEnumerable)(mappings);
            _enumerator = _temp.GetEnumerator();
        }

        public CPubMenuAction Current
        {
            // Casts each element, so a non-CPubMenuAction in the list would throw here.
            get { return (CPubMenuAction)_enumerator.Current; }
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
}
