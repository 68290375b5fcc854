public static class KissScene
{
    public static void Build()
    {
    }
}
