/*
 * Keeps an IComparer inside a small reference-type holder.
 */
using System.Collections;

namespace cliext
{
    internal class ComparerHolder
    {
        internal IComparer _Mycomp;

        public ComparerHolder(IComparer _Comp)
        {
            _Mycomp = _Comp;
        }
    }
}
