// Stand-in for 2D Toolkit (tk2d) namespaces that the scripts import but take no type from.

namespace tk2dUI
{
    // Marker only: the scripts have `using tk2dUI;` but use none of its types.
    internal static class tk2dUINamespaceMarker { }
}

namespace tk2dUIDemos
{
    // Marker only: the scripts have `using tk2dUIDemos;` but use none of its types.
    internal static class tk2dUIDemosNamespaceMarker { }
}

namespace tk2dRuntime.TileMap
{
    // Marker only: the scripts have `using tk2dRuntime.TileMap;` but use none of its types.
    internal static class TileMapNamespaceMarker { }
}
