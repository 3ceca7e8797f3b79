/// <summary>
/// A PlayAudioId played by animation events (PlayAudioFromAnim) and button presses (ButtonSound).
/// </summary>
public class PlayAudioFromAnim : PlayAudioId
{
}
