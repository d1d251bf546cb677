/// <summary>
/// Sound ids for SoundManage.PlaySound; they equal GameConfig's clip ids.
/// </summary>
public class GameAudioSoundType {
	public const int BUTTON_V = 1;
	public const int ROTATE_V = 2;
	public const int MOVE_V = 3;
	public const int STAR1_V = 4;
	public const int STAR2_V = 5;
	public const int STAR3_V = 6;
	public const int LEVEL_CLEAR_V = 7;
	public const int GAME_OVER_V = 8;
	public const int TIP_V = 9;
}
