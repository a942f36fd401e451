// Warehouse add-on stand-in: a plain in-memory stand-in for the add-on that can't be had.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Produmex.Sbo.Logex.Shared.Interfaces;

namespace WmsAddOn
{
    public class PmxFeedbackProvider : IPmxFeedbackProvider
    {
        public bool GetFeedbackActivation(ConnectionParams session)
        {
            return WmsState.Run(session, c => c.FeedbackActive);
        }

        /// <summary>Adds the counters to the company's totals and logs them.</summary>
        public void SaveFeedbackDataToDatabase(ConnectionParams session, Dictionary<string, int> counters, string startupDurationSecondsString)
        {
            WmsState.Run(session, c =>
            {
                counters = counters ?? new Dictionary<string, int>();
                foreach (var counter in counters)
                {
                    int total;
                    c.FeedbackTotals.TryGetValue(counter.Key, out total);
                    c.FeedbackTotals[counter.Key] = total + counter.Value;
                }
                Trace.WriteLine(string.Format("Feedback of company {0}: {1} (startup {2} s)", c.Name,
                    string.Join(", ", counters.Select(x => x.Key + "=" + x.Value)), startupDurationSecondsString));
            });
        }
    }
}
