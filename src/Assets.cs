// TextmeshBlood, SystemWin and SystemLose import the namespace Assets ("using Assets;") but use
// none of its types; this empty class only makes the namespace exist so those directives compile.
namespace Assets
{
    internal static class AssetsNamespace
    {
    }
}
