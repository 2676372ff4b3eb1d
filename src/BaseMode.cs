/*
 * A way of playing a run (MissionMode, EndlessMode). ModeSelector holds the current one and calls
 * Enter once the Parkour scene has loaded and Exit when the game state is left.
 */
public class BaseMode
{
    public virtual void Enter()
    {
    }

    public virtual void Exit()
    {
    }
}
