// Stand-in for Microsoft.VisualC.STLCLR.dll, which Mono does not ship: the two types that cliext uses.
namespace Microsoft.VisualC.StlClr
{
    public delegate TResult BinaryDelegate<TArg1, TArg2, TResult>(TArg1 _Left, TArg2 _Right);

    public class GenericPair<TValue1, TValue2>
    {
        public TValue1 first;
        public TValue2 second;

        public GenericPair(TValue1 _Val1, TValue2 _Val2)
        {
            first = _Val1;
            second = _Val2;
        }
    }
}
