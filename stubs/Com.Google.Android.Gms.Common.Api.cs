// Stand-in for Play services' Status (namespace Com.Google.Android.Gms.Common.Api): empty, as nothing
// in src/ reads a result's status; Result.cs only has to compile.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }
}
