/*
 * Plain id and name pair implementing IState, with no logic.
 */
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Parameters.Shared
{
    public class State : IState
    {

        public int Id { get; set; }

        public string Name { get; set; }
    }
}
