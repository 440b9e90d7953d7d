/*
 * Declares a payment call that takes credentials, an environment flag, transaction details and an
 * integer amount, and reports its outcome through a callback receiving a ZenrozoResponse.
 */
using System;

namespace XPaySDK.Forms
{
    public interface IZenrozoService
    {
        void Pay(string key, 
                 string alias, 
                 bool prodEnv,
                 string codTrans,
                 string serviceType,
                 string requestType,
                 string contractNumber,
                 string group,
                 string urlPost,
                 int amount,
                 bool enableNavigation,
                 Action<ZenrozoResponse> action);
    }
}
