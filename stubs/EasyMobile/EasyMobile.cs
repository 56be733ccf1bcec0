// Stand-in for EasyMobile: the scripts only import the namespace (GameManager) and call nothing in it, so it holds one marker type.
namespace EasyMobile
{
    public static class NamespaceMarker
    {
    }
}
