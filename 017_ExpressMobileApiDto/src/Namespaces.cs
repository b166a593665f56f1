// Namespaces that the files name in usings but from which no type is needed.
namespace Express.MobileApi.Dto.Enums
{
}

namespace Express.MobileApi.Dto.Jobs.Dfa
{
}

namespace Express.MobileApi.Dto.Data.TimeCard
{
}
