// Stand-in for the Facebook SDK's Facebook.MiniJSON namespace: the scripts only import it (MenuController), so it holds one marker type and no members.
namespace Facebook.MiniJSON
{
    public static class NamespaceMarker
    {
    }
}
