/*
 * Holds an empty tag-report handler; Program registers PaaIkkuna.Luku_tapahtui instead.
 */
using Impinj.OctaneSdk;

namespace OctaneSdkUseCases
{
	public static class TagReportCallback
	{
        public static void Luku_tapahtui (ImpinjReader sender , TagReport report )
        {
        }
    }
}
