/*
 * Help window with Menu, Play and More buttons whose closing is reported to MenuPage. All three
 * colliders start disabled and are switched on in WindowsIn. Play and Menu switch them off again
 * before calling Hide, so a second tap during the close does nothing. More only plays the sound
 * and opens the more-games view. WindowsOut hands its type to MenuPage.CloseWinHandle; the types
 * given to Hide are "Play" and "Menu".
 */
using UnityEngine;


public class HelpWins : WindowsBase
{
    public GameButton MenuButton;
    public GameButton PlayButton;
    public GameButton MoreButton;
    public void init()
    {
        IOType = 3;
        MenuButton.gameObject.GetComponent<Collider2D>().enabled = false;
        PlayButton.gameObject.GetComponent<Collider2D>().enabled = false;
        MoreButton.gameObject.GetComponent<Collider2D>().enabled = false;
        MenuButton.addEventListener(UEvent.EVENT_MOUSE_UP, new EventHandlerFunction(this.MenuHandle));
        PlayButton.addEventListener(UEvent.EVENT_MOUSE_UP, new EventHandlerFunction(this.PlayHandle));
        MoreButton.addEventListener(UEvent.EVENT_MOUSE_UP, new EventHandlerFunction(this.MoreHandle));

        // The base init runs last, after every collider is off and every listener is attached.
        base.init();

    }
    public void PlayHandle()
    {
        MenuButton.gameObject.GetComponent<Collider2D>().enabled = false;
        PlayButton.gameObject.GetComponent<Collider2D>().enabled = false;
        MoreButton.gameObject.GetComponent<Collider2D>().enabled = false;
        Game.Control.Sound.PlaySound(GameConfig.ButtonClip, 1, 0);
        Hide("Play");

    }

    public void MenuHandle()
    {
        MenuButton.gameObject.GetComponent<Collider2D>().enabled = false;
        PlayButton.gameObject.GetComponent<Collider2D>().enabled = false;
        MoreButton.gameObject.GetComponent<Collider2D>().enabled = false;
        Game.Control.Sound.PlaySound(GameConfig.ButtonClip, 1, 0);
        Hide("Menu");

    }

    public void MoreHandle()
    {
        Game.Control.Sound.PlaySound(GameConfig.ButtonClip, 1, 0);
        GameData.ShowMoreGame();
    }



    protected void WindowsIn()
    {
        MenuButton.gameObject.GetComponent<Collider2D>().enabled = true;
        PlayButton.gameObject.GetComponent<Collider2D>().enabled = true;
        MoreButton.gameObject.GetComponent<Collider2D>().enabled = true;
    }


    protected void WindowsOut(string Type)
    {

        (Game as MenuPage).CloseWinHandle(Type);
    }

    /// <summary>
    /// Base cleanup runs before the GameObject itself is destroyed.
    /// </summary>
    public void Dispose()
    {
        base.Dispose();
        GameObject.Destroy(this.gameObject);

    }

}
