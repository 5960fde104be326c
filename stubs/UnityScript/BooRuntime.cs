// Stand-in for the Boo.Lang.Runtime library (the dynamic operators that the game's converted scripts call).
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, object rhs)
        {
            return lhs + rhs;
        }

        public static char UnboxChar(object value)
        {
            return value is char c ? c : System.Convert.ToChar(value);
        }
    }
}
