// A stand-in for the Unity engine: Debug.Log and Application.Quit, shown as lines on the output.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message == null ? "Null" : message.ToString());
    }

    public static class Application
    {
        public static void Quit()
        {
            if (!Engine.HasQuit)
            {
                Engine.HasQuit = true;
                Engine.Print("quit");
            }
        }
    }
}
