using Microsoft.VisualC.StlClr;

namespace cliext.impl
{
    internal class tree_node<TValue>
    {   // a node of the tree, holding one key/value pair
        internal GenericPair<string, TValue> _Value;
        internal tree_node<TValue> _Left;   // subtree of smaller keys
        internal tree_node<TValue> _Right;  // subtree of larger keys
    }

    /// <summary>
    /// Unbalanced search tree of unique string keys. _Myhead is the end sentinel and its _Left the
    /// root; two keys are equal when neither is less than the other.
    /// </summary>
    internal class tree<TValue> where TValue : new()
    {
        internal tree_node<TValue> _Myhead = new tree_node<TValue>();
        internal BinaryDelegate<string, string, bool> comp; // the comparator predicate for keys

        public tree(BinaryDelegate<string, string, bool> _Pred)
        {
            comp = _Pred;
        }

        internal tree_node<TValue> _Find(string _Keyval, bool _Insert)
        {   // find node with key; when absent, add one with a default value if _Insert, else give _Myhead
            ref tree_node<TValue> _Where = ref _Myhead._Left;
            while (_Where != null)
            {
                if (comp(_Keyval, _Where._Value.first))
                    _Where = ref _Where._Left;
                else if (comp(_Where._Value.first, _Keyval))
                    _Where = ref _Where._Right;
                else
                    return (_Where);
            }
            if (!_Insert)
                return (_Myhead);
            _Where = new tree_node<TValue>();
            _Where._Value = new GenericPair<string, TValue>(_Keyval, new TValue());
            return (_Where);
        }
    }
}
