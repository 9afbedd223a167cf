// Stand-in for Unity: the runtime helpers that scripts converted from UnityScript call.
namespace Boo.Lang.Runtime
{
  public static class RuntimeServices
  {
    public static string op_Addition (object a, object b) { return string.Concat (a, b); }
  }
}

namespace UnityScript.Lang
{
  public static class UnityBuiltins
  {
    public static int parseInt (string s) { return int.Parse (s, System.Globalization.CultureInfo.InvariantCulture); }
  }
}
