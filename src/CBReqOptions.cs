using System;
using System.Collections;

namespace SystemBase
{
	#region CBReqOptions
	/// <summary>
	/// This class is a collection class for CBReqOption
	/// </summary>
	[Serializable]
	public class CBReqOptions :CollectionBase
	{
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public CBReqOptions()
		{
		}

		/// <summary>
		/// Constructor which has a parameter CBReqOptions
		/// </summary>
		/// <param name="objs"></param>
		public CBReqOptions(CBReqOptions objs)
		{
			AddRange(objs);
		}

		/// <summary>
		/// Constructor which has a parameter CBReqOption[] 
		/// </summary>
		/// <param name="arrObj"></param>
		public CBReqOptions(CBReqOption[] arrObj)
		{
			AddRange(arrObj);
		}
		#endregion

		#region Implement of override methods
		/// <summary>
		/// Indexer
		/// </summary>
		public CBReqOption this[ int index ] 
		{
			get { return( (CBReqOption) List[index] ); }
		}
		/// <summary>
		/// Contains
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public bool Contains( CBReqOption obj )
		{
			return List.Contains( obj );
		}
		/// <summary>
		/// IndexOf
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public int IndexOf( CBReqOption obj )
		{
			return List.IndexOf(obj);
		}
		/// <summary>
		/// Add
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public int Add( CBReqOption obj )
		{
			return List.Add(obj);
		}
		/// <summary>
		/// Add a range CBReqOptions
		/// </summary>
		/// <param name="objs"></param>
		public void AddRange(CBReqOptions objs)
		{ 
			for (int i=0; i<objs.Count; i++)
			{
				CBReqOption obj = (CBReqOption) objs.List[i];
				Add(obj);
			}
		}
		/// <summary>
		/// Add a range CBReqOption[]
		/// </summary>
		/// <param name="arrObj"></param>
		public void AddRange(CBReqOption[] arrObj)
		{ 
			for (int i=0; i<arrObj.Length; i++)
			{
				CBReqOption obj = arrObj[i];
				Add(obj);
			}
		}
		/// <summary>
		/// Insert
		/// </summary>
		/// <param name="index"></param>
		/// <param name="obj"></param>
		public void Insert( int index, CBReqOption obj )
		{
			List.Insert(index,obj);
		}
		/// <summary>
		/// Remove
		/// </summary>
		/// <param name="obj"></param>
		public void Remove( CBReqOption obj )
		{
			List.Remove(obj);
		}
		/// <summary>
		/// CopyTo
		/// </summary>
		/// <param name="arrObj"></param>
		/// <param name="index"></param>
		public void CopyTo(CBReqOption[] arrObj, int index)
		{
			List.CopyTo(arrObj, index);
		}

		/// <summary>
		/// Find a record by primary key
		/// </summary>
		/// <param name="psTypeCode"></param>
		/// <param name="psOptionCode"></param>
		/// <returns></returns>
		public CBReqOption Find(string psTypeCode, string psOptionCode)
		{
			CBReqOption objEntity = null;
			for (int lnIndex=0; lnIndex<this.Count; lnIndex++)
			{
				if (this[lnIndex].TypeCode == psTypeCode && this[lnIndex].OptionCode == psOptionCode)
				{
					objEntity =	(CBReqOption)this.List[lnIndex];
					break;
				}
			} 
			return objEntity;
		}

		/// <summary>
		/// Get Enumerator
		/// </summary>
		/// <returns></returns>
		public CBReqOptionsEnumerator GetEnumerator()
		{
			return new CBReqOptionsEnumerator(this);
		}
		#endregion

		#region NextAddedOrder
		private int m_NextAddedOrderNo = 1;
		/// <summary>
		/// NextAddedOrder
		/// </summary>
		public int NextAddedOrder
		{
			get{ return m_NextAddedOrderNo; }
		}
		#endregion





	}

	/// <summary>
	/// Enumerator class for CBReqOption
	/// </summary>
	public class CBReqOptionsEnumerator : IEnumerator
	{
		private IEnumerator _enumerator;
		private IEnumerable _temp;
		/// <summary>
		/// Constructor which has a parameter
		/// </summary>
		/// <param name="mappings"></param>
		public CBReqOptionsEnumerator(CBReqOptions mappings)
		{
			this._temp = ((IEnumerable)(mappings));
			this._enumerator = _temp.GetEnumerator();
		}
		/// <summary>
		/// Returns the current CBReqOption
		/// </summary>
		public CBReqOption Current
		{
			get
			{
				return ((CBReqOption)(_enumerator.Current));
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
	#endregion

}
