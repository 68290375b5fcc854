public static class Chapter1Scene
{
    public static void Build()
    {
    }
}
