// Namespaces that DialogPopUpTelNo.cs and DialogVerifySms.cs name in their usings; no type of theirs is used here.
namespace AppServices.Activities.Chat
{
}

namespace AppServices.LocalCaching
{
}

namespace AppServices.ViewModel
{
}
