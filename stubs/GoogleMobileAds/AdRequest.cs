// Stand-in for the Google Mobile Ads plug-in: the ad request and its builder.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest(List<string> testDevices)
        {
            TestDevices = testDevices.AsReadOnly();
        }

        public IList<string> TestDevices { get; }

        public class Builder
        {
            private readonly List<string> testDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(new List<string>(testDevices));
            }
        }
    }
}
