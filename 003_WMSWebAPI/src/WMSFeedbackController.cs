/*
 * Keeps per-company counts of how often each API function is called, held in static dictionaries
 * keyed by company database name. RegisterCompany must run for a company before its calls can be
 * counted. RegisterCalledFunctionality then adds to the counters while the company's feedback flag
 * is on, and empties them while it is off. GetFunctionCallCountersAndClear hands out a snapshot
 * and resets the counts, so each count covers the time since the previous collection. Errors are
 * logged rather than thrown, so counting does not fail a request.
 */
using NLog;
using System;
using System.Collections.Generic;

namespace WMSWebAPI
{
    public class WMSFeedbackController
    {
        private const string ACTIVE_FEEDBACK_HOURS = "WMSWebApiActiveFeedbackHours";
        /// <summary>
        /// Maps company name to function name to call count. Increments, clears and snapshots take
        /// CounterLock.
        /// </summary>
        private static Dictionary<string, Dictionary<string, int>> CompanyFunctionCallCounters = new Dictionary<string, Dictionary<string, int>>();
        private static readonly object CounterLock = new object();

        /// <summary>
        /// Public, so it can be set from outside this class. RegisterCompany adds each new company
        /// with the flag off.
        /// </summary>
        public static Dictionary<string, bool> CompanyActiveFeedback = new Dictionary<string, bool>();
        public static Dictionary<string, DateTime> CompanyLastFeedbackSave = new Dictionary<string, DateTime>();
        static Logger Logger = LogManager.GetCurrentClassLogger();
        
        public static void RegisterCompany(string companyDbName)
        {
            if (!CompanyActiveFeedback.ContainsKey(companyDbName))
            {
                CompanyActiveFeedback.Add(companyDbName, false);
            }
            if (!CompanyFunctionCallCounters.ContainsKey(companyDbName))
            {
                CompanyFunctionCallCounters.Add(companyDbName, new Dictionary<string, int>());
            }
            if (!CompanyLastFeedbackSave.ContainsKey(companyDbName))
            {
                CompanyLastFeedbackSave.Add(companyDbName, DateTime.MaxValue);
            }
        }

        public static void RegisterCalledFunctionality(string companyDbName, string funcName)
        {
            try
            {
                // Throws KeyNotFoundException for a company that was never registered. The catch
                // below logs it, and the call is not counted.
                if (CompanyActiveFeedback[companyDbName])
                {
                    if (!string.IsNullOrWhiteSpace(funcName))
                    {
                        lock (CounterLock)
                        {
                            if (CompanyFunctionCallCounters.ContainsKey(companyDbName))
                            {
                                if (CompanyFunctionCallCounters[companyDbName].ContainsKey(funcName))
                                {
                                    CompanyFunctionCallCounters[companyDbName][funcName]++;
                                }
                                else
                                {
                                    CompanyFunctionCallCounters[companyDbName].Add(funcName, 1);
                                }
                            }
                            else
                            {
                                CompanyFunctionCallCounters.Add(companyDbName, new Dictionary<string, int>());
                                CompanyFunctionCallCounters[companyDbName].Add(funcName, 1);
                            }
                        }
                    }
                }
                else
                {
                    // With feedback off, counts gathered earlier are discarded: {Login: 3} becomes
                    // empty on the next call.
                    if (CompanyFunctionCallCounters[companyDbName].Count > 0)
                    {
                        lock (CounterLock)
                        {
                            CompanyFunctionCallCounters[companyDbName].Clear();
                        }
                    }
                }
            }
            catch(Exception e)
            {
                string Message = e.Message + (e.InnerException != null ? " InnerException: " + e.InnerException.Message : null);
                Logger.Error("Feedback error: " + Message);
            }

        }
        /// <summary>
        /// Copies and clears under one lock, so no increment lands between the copy and the clear.
        /// Example: {Login: 3, CloseMoveOrder: 1} returns those two entries plus
        /// WMSWebApiActiveFeedbackHours = 1, and leaves the company's counters empty. With nothing
        /// counted, it returns an empty dictionary without that entry; the same happens for an
        /// unknown company after the error is logged.
        /// </summary>
        public static Dictionary<string, int> GetFunctionCallCountersAndClear(string companyDbName)
        {
            Dictionary<string, int> funcCounters = new Dictionary<string, int>();
            try
            {
                lock (CounterLock)
                {
                    foreach (KeyValuePair<string, int> kv in CompanyFunctionCallCounters[companyDbName])
                    {
                        funcCounters.Add(kv.Key, kv.Value);
                    }
                    CompanyFunctionCallCounters[companyDbName].Clear();
                }
                if (funcCounters.Count > 0)
                {
                    funcCounters.Add(ACTIVE_FEEDBACK_HOURS, 1);
                }
            }
            catch(Exception e)
            {
                string Message = e.Message + (e.InnerException != null ? " InnerException: " + e.InnerException.Message : null);
                Logger.Error("Feedback error: " + Message);
            }

            return funcCounters;
        }
    }
}
