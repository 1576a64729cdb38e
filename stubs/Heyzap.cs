// Stand-in for the Heyzap ad service, which is not rebuilt: Show plays no video and reports a
// rewarded video watched to the end at once to the display listener.
namespace Heyzap
{
    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void Show()
        {
            listener?.Invoke("incentivized_result_complete", "default");
        }
    }
}
