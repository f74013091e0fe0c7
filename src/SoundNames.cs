/// <summary>
/// Names of the menu's sound effects, as Sound plays them.
/// </summary>
public static class SoundNames
{
    /// <summary>
    /// Sound looks each value up by name, so it must match the sound's name exactly; a wrong value
    /// here still compiles and only shows when that sound fails to play.
    /// </summary>
    public const string UI_BACK                         = "ui_back";
    public const string UI_OPENCHESTP1                  = "ui_openchest_p1";
    public const string UI_CONFIRM                      = "ui_confirm";
    public const string UI_ERROR                        = "ui_error";
    public const string UI_POPUP                        = "ui_popup";
    public const string UI_MOVE                         = "ui_move";
    public const string UI_STARTGAME                    = "ui_startgame";
    public const string UI_PLAYERLEVELPROGRESS          = "ui_playerlevelprogress";
    /// <summary>
    /// The loop and stop sounds are the level-progress name with a suffix.
    /// </summary>
    public const string UI_PLAYERLEVELPROGRESSLOOP      = "ui_playerlevelprogress_loop";
    public const string UI_PLAYERLEVELPROGRESSSTOP      = "ui_playerlevelprogress_stop";
}
