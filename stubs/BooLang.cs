// Stand-in for the UnityScript runtime (Boo.Lang.Runtime and UnityScript.Lang), which scripts
// converted from UnityScript call and which no registry serves: the two helpers sc_missions uses.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string left, int right) => left + right;

        public static bool EqualityOperator(object left, object right) => Equals(left, right);
    }
}

namespace UnityScript.Lang
{
    /// <summary>sc_missions only imports this namespace; it calls nothing in it.</summary>
    public static class UnityBuiltins
    {
    }
}
