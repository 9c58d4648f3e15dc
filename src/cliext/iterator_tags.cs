/*
 * Declares stateless marker classes that tag iterator categories, plus two static flags. The tag
 * classes hold no fields and their constructors do nothing, so a tag's only content is its type.
 */
namespace cliext
{
    internal class input_iterator_tag
    {
        /// <summary>
        /// The argument is ignored, since a tag has nothing to copy.
        /// </summary>
        public input_iterator_tag(input_iterator_tag _Right)
        {
        }

        public input_iterator_tag()
        {
        }
    }

    internal class output_iterator_tag
    {
        public output_iterator_tag(output_iterator_tag _Right)
        {
        }

        public output_iterator_tag()
        {
        }
    }

    internal class _Int_iterator_tag
    {
        public _Int_iterator_tag(_Int_iterator_tag _Right)
        {
        }

        public _Int_iterator_tag()
        {
        }
    }

    internal class ForwardIteratorTag
    {
        public ForwardIteratorTag()
        {
        }
    }

    internal class BidirectionalIteratorTag
    {
        public BidirectionalIteratorTag()
        {
        }
    }

    internal class RandomAccessIteratorTag
    {
        public RandomAccessIteratorTag()
        {
        }
    }

    internal class ContainerIteratorTag
    {
        public ContainerIteratorTag()
        {
        }
    }

    internal class ReverseIteratorTag
    {
        public ReverseIteratorTag()
        {
        }
    }

    /// <summary>
    /// Both flags are public static fields that start true; any assignment changes the value seen
    /// by all readers.
    /// </summary>
    internal struct ValidityChecks
    {
        public static bool value = true;
    }

    internal struct RangeChecks
    {
        public static bool value = true;
    }
}
