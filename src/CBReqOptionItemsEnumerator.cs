/*
 * Wraps the collection's own enumerator and casts Current to CBReqOptionItem, so foreach over
 * CBReqOptionItems yields typed items. The explicit IEnumerator members forward to the same calls.
 */
using System.Collections;

namespace SystemBase
{	public class CBReqOptionItemsEnumerator : IEnumerator
	{	
		IEnumerator _enumerator;
		System.Collections.IEnumerable  _temp;
		public CBReqOptionItemsEnumerator( CBReqOptionItems mappings )
		{
			_temp = (IEnumerable) mappings;
			_enumerator = _temp.GetEnumerator();
		}
		
		public CBReqOptionItem Current
		{
			get{ return (CBReqOptionItem) ( _enumerator.Current ); }
		}
		
		object IEnumerator.Current
		{
			get{ return _enumerator.Current; }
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
