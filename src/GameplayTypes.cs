/*
 * Small shared enums of the game flow: the parkour mode the player chose (ModeSelector), the shader
 * set in use (CommonFuns.ReplaceShader: plain in the menu, curved world in a run), the swipe of the
 * menu character/pet (Background), and the ids of tutorials named in code.
 */

/// <summary>
/// 跑酷模式: ModeSelector.Mode
/// </summary>
public enum ParkourMode
{
    None = 0,
    Mission = 1,
    Endless = 2,
}

/// <summary>
/// 着色器: Normal for the menu, Curved for the bent world of a run.
/// </summary>
public enum ShaderType
{
    Normal = 0,
    Curved = 1,
}

/// <summary>
/// 菜单中角色/宠物的滑动方向 (Background).
/// </summary>
public enum Dir
{
    Stop = 0,
    Left = 1,
    Right = 2,
}

/// <summary>
/// Tutorial ids used by name. They are passed to TutorialManager.CheckTutorialState(int), so they
/// are int constants, not enum members.
/// </summary>
public static class eTutorialFinger
{
    /// <summary>
    /// The "strengthen your character" guide shown after a death (ShowGuideIntensify opens tutorial
    /// 104 once).
    /// </summary>
    public const int eArtifact = 104;
}
