/*
 * Shows the end-of-round window with either the time-out or the completion text and wires its
 * Replay, Menu and More buttons. Replay and Menu stay unclickable until WindowsIn runs, which also
 * shows the floating ads. Their handlers play the button sound and call Hide with "replay" or
 * "menu", and WindowsOut passes its type on to MainPage.GameOverWinout.
 */
using UnityEngine;


public class GameOverWin : WindowsBase
{
    public GameButton Replay;
    public GameButton Menu;
    public GameButton More;

    public GameObject OverTxt; //全部完成
    public GameObject TimeOutTxt; //时间到

    /// <summary>
    /// Any type other than "timeout" hides the time-out text and keeps the completion text.
    /// </summary>
    public void init(string Type)
    {


        if (Type.Equals("timeout"))
            OverTxt.gameObject.SetActive(false);

        else
            TimeOutTxt.gameObject.SetActive(false);


        IOType = 3;
        Replay.gameObject.GetComponent<Collider2D>().enabled = false;
        Menu.gameObject.GetComponent<Collider2D>().enabled = false;
        Replay.addEventListener(UEvent.EVENT_MOUSE_UP, new EventHandlerFunction(this.ReplayHandle));
        Menu.addEventListener(UEvent.EVENT_MOUSE_UP, new EventHandlerFunction(this.MenuHandle));
        More.addEventListener(UEvent.EVENT_MOUSE_UP, new EventHandlerFunction(this.MoreHandle));

        // Calls the parameterless init inherited from WindowsBase once the listeners are in place.
        this.init();

    }
    public void MoreHandle()
    {
        Game.Control.Sound.PlaySound(GameConfig.ButtonClip, 1, 0);
        GameData.ShowMoreGame();
    }

    public void MenuHandle()
    {
        Game.Control.Sound.PlaySound(GameConfig.ButtonClip, 1, 0);
        this.Hide("menu");
    }

    public void ReplayHandle()
    {
        Game.Control.Sound.PlaySound(GameConfig.ButtonClip, 1, 0);
        this.Hide("replay");

    }

    protected void WindowsOut(string Type)
    {
        (Game as MainPage).GameOverWinout(Type);

    }

    protected void WindowsIn()
    {
        Replay.gameObject.GetComponent<Collider2D>().enabled = true;
        Menu.gameObject.GetComponent<Collider2D>().enabled = true;
        Game.Control.FlowAdsObject.ShowFlowAds(100, 100);



    }



    /// <summary>
    /// Floating ads shown in WindowsIn are hidden before the base cleanup, and then the object is
    /// destroyed.
    /// </summary>
    public void Dispose()
    {
        Game.Control.FlowAdsObject.HideFlowAds();
        base.Dispose();
        GameObject.Destroy(this.gameObject);
    }

}
