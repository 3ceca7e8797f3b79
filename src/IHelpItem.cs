/// <summary>
/// A help hint that can be played, stopped and queried.
/// </summary>
public interface IHelpItem
{
	void Play();
	void Stop();
	bool IsPlaying();
}
