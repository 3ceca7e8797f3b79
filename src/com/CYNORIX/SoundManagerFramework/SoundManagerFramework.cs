// The sound manager's classes (AudioManager, AudioGroup...) are global; files still name this namespace in their usings.
namespace com.CYNORIX.SoundManagerFramework
{
}
