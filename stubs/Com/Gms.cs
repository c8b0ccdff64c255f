// Stand-in for the Android games services types (Com.Google.Android.Gms) that the generated
// interfaces in src/Com name: empty types, as nothing here calls into Android.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class GoogleApiClient { }
    public interface PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}
