/*
 * Caches references to the game-level screen's widgets. One group is a three-star evaluation bar
 * with target numbers, prompts, a progress fill and a distance marker. The other is a level goal
 * panel with a value, an icon and four arrows on each side. Every reference is resolved once in
 * the constructor from fixed paths under the scene root named after the class, so the prefab's
 * hierarchy must match these paths.
 */
using UnityEngine;

public class GameLevelUI
{
    public GameObject root;

    #region GamePanel
    public GameObject gamePanel;

    /// <summary>
    /// Each star has a foreground and a background object, numbered 01 to 03 to match its target
    /// number label and prompt text.
    /// </summary>
    public GameObject evaluateStarFg_01;
    public GameObject evaluateStarFg_02;
    public GameObject evaluateStarFg_03;
    public GameObject evaluateStarBg_01;
    public GameObject evaluateStarBg_02;
    public GameObject evaluateStarBg_03;
    public UILabel evaluateStarTargetNum_01;
    public UILabel evaluateStarTargetNum_02;
    public UILabel evaluateStarTargetNum_03;
    public GameObject evaluateStarPromptText_01;
    public GameObject evaluateStarPromptText_02;
    public GameObject evaluateStarPromptText_03;
    public GameObject evaluateStarScheduleBg;
    /// <summary>
    /// Fill sprite of the progress bar, found inside Schedule_bg.
    /// </summary>
    public UISprite evaluateStarScheduleFg;
    public UISprite evaluateStarTitle;
    public GameObject evaluateStarTitleObj;
    public UILabel evaluateStarNum;
    public GameObject evaluateStarDistanceSign;
    public GameObject evaluateStar;

    /// <summary>
    /// Same node as evaluateStarDistanceSign, held here as its UISprite.
    /// </summary>
    public UISprite playerSignIcon;
    #endregion

    #region LevelGoal
    public GameObject levelGoal;
    public UILabel levelGoalValue;
    public UISprite levelGoalSign;
    /// <summary>
    /// Four arrows on each side of the goal panel, under Arrow/LeftArrow and Arrow/RightArrow.
    /// </summary>
    public GameObject levelGoalLeftArrow_01;
    public GameObject levelGoalLeftArrow_02;
    public GameObject levelGoalLeftArrow_03;
    public GameObject levelGoalLeftArrow_04;
    public GameObject levelGoalRightArrow_01;
    public GameObject levelGoalRightArrow_02;
    public GameObject levelGoalRightArrow_03;
    public GameObject levelGoalRightArrow_04;
    public UILabel levelGoalTitleLabel;
    public GameObject levelGoalInfo;
    #endregion

    public GameLevelUI()
    {
        // FindChild returns null for a missing path, so any absent node makes the constructor
        // throw a NullReferenceException.
        Transform trans = UISystem.Instance.FindSceneRoot(UIName);
        root = trans.gameObject;

        #region GamePanel
        gamePanel = trans.FindChild("Game").gameObject;

        // Paths under gamePanel are relative to the Game node, e.g. "EvaluateStar/Star/Fg_01"
        // resolves to Game/EvaluateStar/Star/Fg_01.
        evaluateStar = gamePanel.transform.FindChild("EvaluateStar/Star").gameObject;
        playerSignIcon = gamePanel.transform.FindChild("EvaluateStar/DistanceSign").GetComponent<UISprite>();

        evaluateStarFg_01 = gamePanel.transform.FindChild("EvaluateStar/Star/Fg_01").gameObject;
        evaluateStarFg_02 = gamePanel.transform.FindChild("EvaluateStar/Star/Fg_02").gameObject;
        evaluateStarFg_03 = gamePanel.transform.FindChild("EvaluateStar/Star/Fg_03").gameObject;

        evaluateStarBg_01 = gamePanel.transform.FindChild("EvaluateStar/Star/Bg_01").gameObject;
        evaluateStarBg_02 = gamePanel.transform.FindChild("EvaluateStar/Star/Bg_02").gameObject;
        evaluateStarBg_03 = gamePanel.transform.FindChild("EvaluateStar/Star/Bg_03").gameObject;

        evaluateStarTargetNum_01 = gamePanel.transform.FindChild("EvaluateStar/Star/TargetNum_01").GetComponent<UILabel>();
        evaluateStarTargetNum_02 = gamePanel.transform.FindChild("EvaluateStar/Star/TargetNum_02").GetComponent<UILabel>();
        evaluateStarTargetNum_03 = gamePanel.transform.FindChild("EvaluateStar/Star/TargetNum_03").GetComponent<UILabel>();

        evaluateStarPromptText_01 = gamePanel.transform.FindChild("EvaluateStar/Star/PromptText_01").gameObject;
        evaluateStarPromptText_02 = gamePanel.transform.FindChild("EvaluateStar/Star/PromptText_02").gameObject;
        evaluateStarPromptText_03 = gamePanel.transform.FindChild("EvaluateStar/Star/PromptText_03").gameObject;

        evaluateStarScheduleBg = gamePanel.transform.FindChild("EvaluateStar/Schedule_bg").gameObject;
        evaluateStarScheduleFg = gamePanel.transform.FindChild("EvaluateStar/Schedule_bg/Schedule_fg").GetComponent<UISprite>();
        evaluateStarTitle = gamePanel.transform.FindChild("EvaluateStar/Title/Fg").GetComponent<UISprite>();
        evaluateStarTitleObj = gamePanel.transform.FindChild("EvaluateStar/Title").gameObject;

        evaluateStarNum = gamePanel.transform.FindChild("EvaluateStar/Num").GetComponent<UILabel>();
        // Same DistanceSign node as playerSignIcon, kept here as a GameObject.
        evaluateStarDistanceSign = gamePanel.transform.FindChild("EvaluateStar/DistanceSign").gameObject;
        #endregion

        #region LevelGoal
        levelGoal = trans.FindChild("LevelGoal").gameObject;
        levelGoalValue = levelGoal.transform.FindChild("Info/GoalBg/Value").GetComponent<UILabel>();
        levelGoalSign = levelGoal.transform.FindChild("Info/Sign/Fg").GetComponent<UISprite>();

        levelGoalLeftArrow_01 = levelGoal.transform.FindChild("Arrow/LeftArrow/Arrow_01").gameObject;
        levelGoalLeftArrow_02 = levelGoal.transform.FindChild("Arrow/LeftArrow/Arrow_02").gameObject;
        levelGoalLeftArrow_03 = levelGoal.transform.FindChild("Arrow/LeftArrow/Arrow_03").gameObject;
        levelGoalLeftArrow_04 = levelGoal.transform.FindChild("Arrow/LeftArrow/Arrow_04").gameObject;

        levelGoalRightArrow_01 = levelGoal.transform.FindChild("Arrow/RightArrow/Arrow_01").gameObject;
        levelGoalRightArrow_02 = levelGoal.transform.FindChild("Arrow/RightArrow/Arrow_02").gameObject;
        levelGoalRightArrow_03 = levelGoal.transform.FindChild("Arrow/RightArrow/Arrow_03").gameObject;
        levelGoalRightArrow_04 = levelGoal.transform.FindChild("Arrow/RightArrow/Arrow_04").gameObject;

        // These two are looked up from the scene root with the full LevelGoal path, which reaches
        // the same subtree as lookups through levelGoal.
        levelGoalTitleLabel = trans.FindChild("LevelGoal/Info/Title/Label").GetComponent<UILabel>();
        levelGoalInfo = trans.FindChild("LevelGoal/Info").gameObject;
        #endregion
    }

    /// <summary>
    /// Taken from the type name, so the scene root must be named GameLevelUI.
    /// </summary>
    public static string UIName { get { return typeof(GameLevelUI).Name; } }
}
