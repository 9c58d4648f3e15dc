using System;
using Microsoft.VisualC.StlClr;
using cliext.impl;

namespace cliext
{
    internal struct StringMapIterator
    {   // iterator on an APO path's node
        internal tree_node<VendorIdEntry> _Mynode;

        public bool equal_to(ref StringMapIterator _Right)
        {   // test if *this == _Right
            return (_Mynode == _Right._Mynode);
        }
    }

    internal struct VendorIdSetIterator
    {   // iterator on a vendor ID's node
        internal tree_node<bool> _Mynode;

        public bool equal_to(ref VendorIdSetIterator _Right)
        {   // test if *this == _Right
            return (_Mynode == _Right._Mynode);
        }
    }

    internal class MapBase : tree<VendorIdEntry>
    {   // APO paths ordered by StringKeyMapImpl's key_comp()
        public MapBase()
            : base(new StringKeyMapImpl().key_comp())
        {
        }

        public StringMapIterator find(string _Keyval)
        {   // find an element that matches _Keyval, or end
            StringMapIterator _Where = new StringMapIterator();
            _Where._Mynode = _Find(_Keyval, false);
            return (_Where);
        }
    }

    internal class StringKeyMap : MapBase
    {
        public VendorIdEntry this[string _Keyval]
        {   // get inserts a default value when _Keyval is absent
            get { return (_Find(_Keyval, true)._Value.second); }
            set { _Find(_Keyval, true)._Value.second = value; }
        }
    }

    internal class ApoVendorMap : StringKeyMap, IDisposable
    {
        public void Dispose()
        {   // erase all
            _Myhead._Left = null;
        }
    }

    internal class VendorIdSet : tree<bool>
    {   // vendor IDs ordered by NativeRuntime.StringLess
        public VendorIdSet()
            : base(new BinaryDelegate<string, string, bool>(NativeRuntime.StringLess))
        {
        }

        public VendorIdSetIterator find(string _Keyval)
        {   // find an element that matches _Keyval, or end
            VendorIdSetIterator _Where = new VendorIdSetIterator();
            _Where._Mynode = _Find(_Keyval, false);
            return (_Where);
        }
    }

    internal class VendorIdMap : VendorIdSet
    {
        public bool this[string _Keyval]
        {   // get inserts false when _Keyval is absent
            get { return (_Find(_Keyval, true)._Value.second); }
            set { _Find(_Keyval, true)._Value.second = value; }
        }
    }

    internal class VendorIdEntry : VendorIdMap
    {   // the cached answers for one APO path
    }
}
