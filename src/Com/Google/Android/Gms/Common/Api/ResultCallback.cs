namespace Com.Google.Android.Gms.Common.Api
{
    // Used for receiving notification when a result becomes available.
    public interface ResultCallback<R> where R : Result
    {
        // Called when a result is delivered to the callback.
        void onResult(R result);
    }
}
