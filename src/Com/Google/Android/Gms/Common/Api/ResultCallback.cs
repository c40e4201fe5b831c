/*
 * Callback contract that receives one result of a type implementing Result.
 */
using UnityEngine;
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Common.Api {
    public interface ResultCallback<R> where R : Result {
        void onResult(R result);
    }
}
