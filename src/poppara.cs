/// <summary>
/// One entry of a popup layout: type picks the piece, and title_id picks its title prefab.
/// </summary>
public class poppara {
    public int type;
    public int title_id;
    public string ButtonName;
    public string imageurl;
}
