/*
 * Holds _Needs_Context, a static flag starting true, shared by all subclasses.
 */
namespace msclr.interop
{
    internal class context_node_base
    {
        public static bool _Needs_Context = true;
    }
}
