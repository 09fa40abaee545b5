namespace Com.Google.Android.Gms.Common.Api
{
    // An interface for success/failure result objects returned asynchronously.
    public interface Result
    {
        // Retrieves the status of the operation.
        Status getStatus();
    }
}
