/*
 * Serializable flags naming which ad formats a provider offers, turned into format instances on
 * the first read of AvailableAdFormats.
 */
using System;
using System.Collections.Generic;

namespace SYBEFEN.Ads
{
    [Serializable]
    public class SupportedAdFormats
    {
        private List<BaseAdFormat> availableAdFormats = null;

        public List<BaseAdFormat> AvailableAdFormats
        {
            get
            {
                // The list is built once and then reused, so flags changed after the first read
                // are ignored. For example, setting VideoAdFormat after a read leaves video out.
                if (availableAdFormats == null)
                    return availableAdFormats = EvaluateAndCreateList();

                return availableAdFormats;
            }
        }

        public bool ImageAdFormat = false;
        public bool VideoAdFormat = false;
        public bool OfferwallAdFormat = false;
        public bool BannerAdFormat = false;

        private List<BaseAdFormat> EvaluateAndCreateList()
        {
            // Instances are added in the order image, video, offerwall, banner; with no flag set,
            // the list is empty.
            var response = new List<BaseAdFormat>();

            if (ImageAdFormat)
                response.Add(new ImageAdFormat());

            if (VideoAdFormat)
                response.Add(new VideoAdFormat());

            if (OfferwallAdFormat)
                response.Add(new OfferwallAdFormat());

            if (BannerAdFormat)
                response.Add(new BannerAdFormat());

            return response;
        }
    }
}
