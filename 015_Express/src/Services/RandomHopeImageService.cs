/*
 * Returns the name of one image resource picked at random from one of two fixed lists of eight
 * names, choosing the list by the requested style. No state changes between calls, so the two
 * arrays are only read.
 */
using System;
using Express.Interfaces;

namespace Express.Services
{
    public class RandomHopeImageService : IRandomHopeImageService
    {
        private readonly string[] _roundedOpaqueHopeImages =
        {
        "ic_consultant_avatar_rounded_opaque_1",
        "ic_consultant_avatar_rounded_opaque_2",
        "ic_consultant_avatar_rounded_opaque_3",
        "ic_consultant_avatar_rounded_opaque_4",
        "ic_consultant_avatar_rounded_opaque_5",
        "ic_consultant_avatar_rounded_opaque_6",
        "ic_consultant_avatar_rounded_opaque_7",
        "ic_consultant_avatar_rounded_opaque_8"
    };

        private readonly string[] _rectangularTransparentHopeImages =
        {
        "ic_consultant_avatar_rect_transparent_1",
        "ic_consultant_avatar_rect_transparent_2",
        "ic_consultant_avatar_rect_transparent_3",
        "ic_consultant_avatar_rect_transparent_4",
        "ic_consultant_avatar_rect_transparent_5",
        "ic_consultant_avatar_rect_transparent_6",
        "ic_consultant_avatar_rect_transparent_7",
        "ic_consultant_avatar_rect_transparent_8",
    };

        public string GetRandomHopeImageName(HopeImageStyle imageStyle)
        {
            // A new Random is made on each call, and no generator state is kept in the service.
            var random = new Random();
            // Any style other than RoundedOpaque, including an undefined enum value, selects the
            // rectangular transparent list.
            var images = imageStyle == HopeImageStyle.RoundedOpaque ? _roundedOpaqueHopeImages : _rectangularTransparentHopeImages;
            // The upper bound is exclusive, so with eight names the index is 0 to 7 and every
            // entry can be returned.
            var randomIndex = random.Next(0, images.Length);
            return images[randomIndex];
        }
    }
}
