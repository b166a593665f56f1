// Stand-in machinery: what one step of a fragment transaction does (see FragmentTransactionBase).
namespace Android.Runtime
{
    internal enum FragmentOpKind { Add, Replace, Remove, Show, Hide, Attach, Detach }
}
