/*
 * Receives a Response carrying sweepstake data; implementations decide how to handle it.
 */
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.Services.Data.Impl.Rest;

namespace Express.Services.Strategies.Sweepstake
{
    public interface ISweepstakeHandlerStrategy
    {
        void HandleSweepstakeData(Response<ISweepstake> sweepstake);
    }
}
