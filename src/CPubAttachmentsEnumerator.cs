/*
 * Typed enumerator that passes MoveNext, Reset and Current through to the collection's own
 * enumerator and casts Current to CPubAttachment.
 */
using System.Collections;

namespace SystemBase
{
	public class CPubAttachmentsEnumerator : IEnumerator
	{
		private IEnumerator _enumerator;
		private IEnumerable _temp;
		
		public CPubAttachmentsEnumerator(CPubAttachments mappings)
		{
			this._temp = (IEnumerable) mappings;
			// Taken once at construction; changing the collection afterwards invalidates it, just
			// as with the inner list's enumerator.
			this._enumerator = this._temp.GetEnumerator();
		}
		
		public CPubAttachment Current
		{
			get { return (CPubAttachment)this._enumerator.Current; }
		}
		
		object IEnumerator.Current
		{
			get { return this._enumerator.Current; }
		}
		
		public bool MoveNext()
		{    
			return this._enumerator.MoveNext();
		}
		
		bool IEnumerator.MoveNext()
		{    
			return this._enumerator.MoveNext();
		}
		
		public void Reset()
		{ this._enumerator.Reset(); }
		
		void IEnumerator.Reset()
		{ this._enumerator.Reset(); }
	}
}
