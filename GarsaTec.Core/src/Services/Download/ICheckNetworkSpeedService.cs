using System.Threading.Tasks;

namespace GarsaTec.Services.Download;

// Measures the current network speed and exposes the most recent reading.
public interface ICheckNetworkSpeedService
{
    Task TrySpeedTest();

    /// <summary>
    /// Null means no reading is available, and callers must not treat it as zero.
    /// </summary>
    double? GetSpeed();
}
