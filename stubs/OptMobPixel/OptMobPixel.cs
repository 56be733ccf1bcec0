// Stand-in for the com.mansion.optMobPixel namespace: only imported by a `using` in UIArena.cs and never called, so it holds one marker type.
namespace com.mansion.optMobPixel
{
    public static class NamespaceMarker
    {
    }
}
