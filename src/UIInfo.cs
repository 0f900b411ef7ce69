/*
 * Tags a UI object as a button or a text element and names which one it is, through three enums
 * set in the Inspector. The class has only these fields and no methods, so any behaviour comes
 * from code that reads them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInfo : MonoBehaviour
{

    public UItype uitype;
    /// <summary>
    /// Both kinds default to None, so an object tagged as text does not need a button kind. Unity
    /// stores enum fields by their integer value, so inserting members before existing ones shifts
    /// the saved selections.
    /// </summary>
    public ButtonType buttonType = ButtonType.None;
    public TextType textType = TextType.None;

    public enum ButtonType
    {
        NewGame,
        ContinueInMainMenu,
        Levels,
        Exit,
        Pause,
        ContinueInScene,
        Help,
        Level,
        StartGame,
        Replay,
        Music,
        SwitchLanguages,
        Easy,
        Medium,
        Hard,
       ChangeLevelDifficult,
        None
    }
    public enum TextType
    {
        Loading,
        StoryText,
        EndText,
        HelpForward,
        HelpBack,
        HelpMenu,
        HelpAttack1,
        HelpAttack2,
        HelpJump,
        WinText,
        LooseText,
        Yes,
        No,
        AreYouSure,
        QuestionAboutnewGame,
        RequestToAssess,
        DifficultLevelText,
        CurrentDifficultLevelText,
        HelpWeapon,
        None
    }
    public enum UItype
    {
        button,
        text
    }
}
