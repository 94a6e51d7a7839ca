public static partial class Scenes
{
    static void Chibi() { }
    static void Sidescroller() { }
    static void Jetman() { }
    static void Topdown() { }
    static void World() { }
}
