/*
 * A typed collection of CPubBUDepartment built on CollectionBase. Items entering through Add,
 * Insert, AddRange or the constructors get a running AddedOrderNo from a per-collection counter.
 * Callers can find an item again by that number with FindByOrder, or by BUID with Find. A typed
 * enumerator wraps the base list's enumerator so foreach yields CPubBUDepartment directly.
 */
using System;
using System.Collections;
using PelbeRiaDal;

namespace SystemBase
{
    public class CPubBUDepartments : CollectionBase
    {
        /// <summary>
        /// Starts at 1 and only grows; Remove does not lower it, so numbers are not reused: adding
        /// A, B and C gives 1, 2 and 3, removing B and then adding D gives 4.
        /// </summary>
        private int m_NextAddedOrderNo = 1;
        public int NextAddedOrder
        {
            get { return m_NextAddedOrderNo; }
        }

        public CPubBUDepartments()
        {
        }
        
        /// <summary>
        /// Items are numbered from 1 in the source's order, overwriting the AddedOrderNo they
        /// carried; a null objs throws NullReferenceException.
        /// </summary>
        public CPubBUDepartments(CPubBUDepartments objs)
        {
            for(int i = 0; i < objs.Count; i++)
            {
                CPubBUDepartment oPubBUDepartment = (CPubBUDepartment)objs.List[i];
				Add(oPubBUDepartment);
            }            
        }
        
        /// <summary>
        /// As the copy constructor: Add numbers each array item once.
        /// </summary>
        public CPubBUDepartments(CPubBUDepartment[] arrObj)
        {
            for(int i = 0; i < arrObj.Length; i++)
                {
                    CPubBUDepartment oPubBUDepartment = arrObj[i];
					Add(oPubBUDepartment);
                }
        }

        public CPubBUDepartment this[int index]
        {
            get { return ((CPubBUDepartment)List[index]);}
        }

        public bool Contains(CPubBUDepartment obj)
        {
            return (List.Contains(obj));
        }
        
        public int IndexOf(CPubBUDepartment obj)
        {
            return (List.IndexOf(obj));
        }

        public int Add(CPubBUDepartment obj)
        {
			// The number is written before List.Add, so a null obj throws NullReferenceException
			// here and the counter does not advance.
			obj.AddedOrderNo = this.m_NextAddedOrderNo;
			this.m_NextAddedOrderNo++;
            return (List.Add(obj));
        }

        public void AddRange(CPubBUDepartments objs)
        {
            for(int i = 0; i < objs.Count; i++)
            {
                CPubBUDepartment oPubBUDepartment = (CPubBUDepartment)objs.List[i];
				Add(oPubBUDepartment);
            }            
        }
        
        public void AddRange(CPubBUDepartment[] arrObj)
        {
            for(int i = 0; i < arrObj.Length; i++)
                {
                    CPubBUDepartment oPubBUDepartment = arrObj[i];
					Add(oPubBUDepartment);
                }
        }

        public void Insert(int index, CPubBUDepartment obj)
        {
			// The counter advances before List.Insert, so an out-of-range index throws after a
			// number has been used, leaving a gap.
			obj.AddedOrderNo = this.m_NextAddedOrderNo;
			this.m_NextAddedOrderNo++;
            List.Insert(index, obj);
        }

        public void Remove(CPubBUDepartment obj)
        {
            List.Remove(obj);
        }

        public void CopyTo(CPubBUDepartment[] arrObj, int index)
        {
            List.CopyTo(arrObj, index);
        }

        /// <summary>
        /// Linear scan that returns the first item whose BUID equals psBUID with ==, or null when
        /// none matches.
        /// </summary>
        public CPubBUDepartment Find(string psBUID)
        {
            CPubBUDepartment oPubBUDepartment = null;
            for(int i = 0; i < Count; i++)
            {
                if(((CPubBUDepartment)List[i]).BUID == psBUID)
                {
                    oPubBUDepartment = (CPubBUDepartment)List[i];
                    break;
                }
            }

            return oPubBUDepartment;
        }

        /// <summary>
        /// Returns null when no item carries the number, e.g. after that item was removed.
        /// </summary>
        public CPubBUDepartment FindByOrder(int pnAddedOrderNo)
        {
            CPubBUDepartment oPubBUDepartment = null;
            for(int i = 0; i < Count; i++)
            {
                if(((CPubBUDepartment)List[i]).AddedOrderNo == pnAddedOrderNo)
                {
                    oPubBUDepartment = (CPubBUDepartment)List[i];
                    break;
                }
            }

            return oPubBUDepartment;
        }

        /// <summary>
        /// Hides CollectionBase's GetEnumerator, so foreach over this type gets the typed Current.
        /// </summary>
        public CPubBUDepartmentsEnumerator GetEnumerator() 
        {
            return new CPubBUDepartmentsEnumerator(this);
        }
    }

    public class CPubBUDepartmentsEnumerator : IEnumerator
    {
        private IEnumerator _enumerator;
        private IEnumerable _temp;

        public CPubBUDepartmentsEnumerator(CPubBUDepartments mappings) 
        {
            // The IEnumerable cast reaches CollectionBase's enumerator; calling
            // mappings.GetEnumerator() directly would return this typed enumerator again and
            // recurse without end.
            this._temp = ((IEnumerable)(mappings));
            this._enumerator = _temp.GetEnumerator();
        }
        
        public CPubBUDepartment Current 
        {
            get {return ((CPubBUDepartment)(_enumerator.Current));}
        }
        
        object System.Collections.IEnumerator.Current 
        {
            get {return _enumerator.Current;}
        }

        /// <summary>
        /// The wrapped list enumerator throws InvalidOperationException if the collection changes
        /// during enumeration.
        /// </summary>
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
