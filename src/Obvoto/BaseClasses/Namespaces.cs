// Namespaces of the base library that the forms import but that hold nothing they use.
namespace Obvoto.BaseClasses.Apps
{
}

namespace Obvoto.BaseClasses.BaseForms
{
}

namespace Obvoto.BaseClasses.Logging
{
}

namespace Obvoto.BaseClasses.Uac
{
}
