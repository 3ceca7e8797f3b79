// Stand-in for outside libraries whose namespaces files import but take no type from; declared so the using directives resolve.
// Compiled into the game's assembly: an empty namespace exists only inside the compilation that declares it.
namespace DragonFlameDefs
{
}

namespace PaymentsManagerPlugin
{
}

namespace ActionFramework
{
}
