using Framework;

/// <summary>
/// Marks the game's camera.
/// </summary>
public class GameCamera : SingletonBehaviour<GameCamera>
{
}
