public static class TheEndScene
{
    public static void Build()
    {
    }
}
