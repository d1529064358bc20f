/// <summary>
/// One entry of the friends' scores list.
/// </summary>
public class FbFriend {
    public string Name;
    public string UserID;
    public int TotalScore;
    public int LevelScore;
    public int UserPosition;
}
