using Microsoft.VisualC.StlClr;

namespace cliext.impl
{
    internal class StringKeyMapImpl
    {   // traits class for a map keyed by strings
        internal BinaryDelegate<string, string, bool> comp; // the comparator predicate for keys
        internal bool _Multi; // flag indicating whether duplicate keys are permitted

        public StringKeyMapImpl(BinaryDelegate<string, string, bool> _Pred)
        {
            comp = _Pred;
            // Keys are unique, so each APO path has at most one entry.
            _Multi = false;
        }

        public StringKeyMapImpl()
        {
            // Default key order comes from NativeRuntime.StringLess; a custom predicate must order
            // strictly or lookups go astray.
            comp = new BinaryDelegate<string, string, bool>(NativeRuntime.StringLess);
            _Multi = false;
        }

        public BinaryDelegate<string, string, bool> key_comp()
        {   // return functor to order keys
            return (comp);
        }

        public BinaryDelegate<GenericPair<string, VendorIdEntry>, GenericPair<string, VendorIdEntry>, bool> value_comp()
        {   // functor to order values
            return (new BinaryDelegate<GenericPair<string, VendorIdEntry>, GenericPair<string, VendorIdEntry>, bool>(_Value_compare));
        }

        public static string get_key(ref GenericPair<string, VendorIdEntry> _Val)
        {   // take key from value
            return _Val.first;
        }

        /// <summary>
        /// Nothing is released here; the key and value are managed references.
        /// </summary>
        public static void unmake_value(ref GenericPair<string, VendorIdEntry> _Val)
        {
        }

        /// <summary>
        /// Pairs are ordered by key only, so two pairs with equal keys compare as equivalent.
        /// </summary>
        internal bool _Value_compare(GenericPair<string, VendorIdEntry> _Left, GenericPair<string, VendorIdEntry> _Right)
        {
            return (comp(_Left.first, _Right.first));
        }
    }
}
