// Stand-in for the Boo runtime's equality helper (no package of it is served): plain equality.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static bool EqualityOperator(object lhs, object rhs) => Equals(lhs, rhs);
    }
}
