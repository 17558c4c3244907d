/*
 * Typed enumerator for CSystemMenus. It takes the enumerator from the collection's IEnumerable
 * implementation and forwards MoveNext, Reset and Current to it, casting Current to CSystemMenu.
 * The public and explicit interface members share one position.
 */
using System.Collections;

namespace SystemBase
{
    #region 集合枚舉
    /// <summary>
    /// CSystemMenusEnumerator 的摘要描述。
    /// </summary>
    public class CSystemMenusEnumerator : IEnumerator
    {
        private IEnumerator _enumerator;

        private IEnumerable _temp;

        //建構式
        public CSystemMenusEnumerator(CSystemMenus mappings)
        {
            _temp = (IEnumerable)mappings;
            _enumerator = _temp.GetEnumerator();
        }

        public CSystemMenu Current
        {
            get { return (CSystemMenu)_enumerator.Current; }
        }

        object IEnumerator.Current
        {
            get { return _enumerator.Current; }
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
