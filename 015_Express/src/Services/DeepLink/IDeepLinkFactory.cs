/*
 * Builds a DeepLinkBase from either a URI or a notification payload.
 */
using Express.MobileApi.Dto.Interfaces.Notifications;
using System;

namespace Express.Services.DeepLink
{
    public interface IDeepLinkFactory
    {
        DeepLinkBase CreateDeepLink(Uri url);

        DeepLinkBase CreateDeepLink(IPayload payload);
    }
}
