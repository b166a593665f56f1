// Namespaces that FormBase.cs names in its usings; no type of theirs is used.
namespace Common
{
}

namespace Sense.PlanDs
{
}
