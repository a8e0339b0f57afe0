// Stand-in for Prime31's SpriteManager namespace (imported, unused by the game), written from the game's calls.
namespace Prime31.SpriteManager
{
    // C# knows a namespace only when some type is declared in it; AlienshipSpawnerManager has
    // `using Prime31.SpriteManager;`, so this empty class is here to make that using compile.
    internal static class NamespaceAnchor { }
}
