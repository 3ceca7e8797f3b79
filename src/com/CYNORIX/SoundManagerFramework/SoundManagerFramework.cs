/// <summary>
/// The sound manager's classes (AudioManager, AudioGroup...) are global; files still name this namespace in their usings.
/// </summary>
namespace com.CYNORIX.SoundManagerFramework
{
}
