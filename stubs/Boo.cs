// Stand-in for the Boo language runtime, which no registry serves: only the string join that the scripts call.
namespace Boo.Lang.Runtime {
    public static class RuntimeServices {
        public static string op_Addition(string left, string right) => left + right;
    }
}
