/*
 * Lists menu and play states; UNKNOWN is zero, so an unassigned GameState reads as UNKNOWN. Values
 * are implicit, so inserting a member shifts the numbers of all later ones.
 */
namespace ColorRush.Menus
{
    public enum GameState
    {
        UNKNOWN,

        //GAME MENUS
        Title,
        Playing,
        Options,
        Score,
        Credits,
        GameIntermission,
        DialogBox,
        GameHelp,
        PlayingTutorial,
        Awards,
        RateApp,
        GameModes,
        BoxesMode,
        BlendokuMode,
        PlayingBlendoku,
        PlayingBoxes,
        PlayingZen,
        PlayingTimeless,
        CollectGift,
        Store,
    }
}
