/*
 * Wraps an IResponseInfoClient and passes every call to it, ToString included, returning the
 * client's results unchanged.
 */
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class ResponseInfo
    {
        private IResponseInfoClient client;
        
        public ResponseInfo(IResponseInfoClient client)
        {
            this.client = client;
        }

        public string GetMediationAdapterClassName()
        {
            return client.GetMediationAdapterClassName();
        }

        public string GetResponseId()
        {
            return client.GetResponseId();
        }
        
        public override string ToString()
        {
            return client.ToString();
        }
    }
}
