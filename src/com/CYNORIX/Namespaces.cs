/// <summary>
/// Framework namespaces that files import but take no type from; declared so their using directives resolve.
/// </summary>
namespace com.CYNORIX.BaseDelegates
{
}

namespace com.CYNORIX.EventManager
{
}

namespace CYNORIX.Analytics
{
}
